/*
 * A click on this object slides the game-mode panel away.
 */
using UnityEngine;

public class MapBound : MonoBehaviour {

	void OnClick ()
	{
		PanelGameMode.Instance.Hide ();
	}
}
