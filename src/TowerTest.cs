/*
 * Test component that turns a gun toward a target every frame, logs its z angle and picks one of
 * 36 sprite frames, 10 degrees each. With z at 45, Mathf.Round(4.5) gives 4, so the frame is 32.
 */
using UnityEngine;

public class TowerTest : MonoBehaviour
{


	private  tk2dSpriteAnimator anim;
	public Transform target;
	public Transform gun;
	void Awake()
	{
		anim = GetComponent<tk2dSpriteAnimator>();
	}

	void Update()
	{
		
		if(target!=null)
		{
			Quaternion newRotation = Quaternion.LookRotation(this.gun.position - this.target.transform.position, Vector3.forward);
			newRotation.x = 0;
			newRotation.y = 0;
			this.gun.rotation = Quaternion.Slerp(this.gun.rotation, newRotation, Time.deltaTime*30f);
			Debug.Log(gun.localEulerAngles.z);
			int frame = 36 - (int)Mathf.Round(gun.localEulerAngles.z/10) % 36;
		    anim.SetFrame(frame);
		}
	}

}
