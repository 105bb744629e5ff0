/*
 * Builds a cached list of the positions of every object tagged SelectArea. Each entry gets an
 * index id and a depth value taken from its height, and the list is rebuilt only after ResetMap
 * clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapPosition
{
	public int id;

	public Vector3 position;

	public bool isPut;

	public int zIndex;

	public MapPosition(int id, Vector3 position, int zIndex)
	{
		this.id = id;
		this.position = position;
		this.zIndex = zIndex;
	}
}
public class MapUtils : MonoBehaviour
{
	private static List<MapPosition> selectAreaList = new List<MapPosition>();

	public static List<MapPosition> GetAllSelectAreas()
	{
		// Later calls return the same cached list, so ResetMap must run before a new scene's areas
		// are read.
		if (selectAreaList.Count > 0)
		{
			return selectAreaList;
		}
		GameObject[] selectAreas = GameObject.FindGameObjectsWithTag("SelectArea");
		for (int i = 0; i < selectAreas.Length; i++)
		{
			// Ids follow the order FindGameObjectsWithTag returns. zIndex is y times ten, rounded:
			// y 1.23 gives 12.
			MapPosition item = new MapPosition(i, selectAreas[i].transform.position, Mathf.RoundToInt(selectAreas[i].transform.position.y * 10f));
			selectAreaList.Add(item);
		}
		return selectAreaList;
	}

	public static void ResetMap()
	{
		selectAreaList.Clear();
	}
}
