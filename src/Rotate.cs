/*
 * Spins the object about its z axis by speed degrees roughly sixty times a second, restarting the
 * coroutine each time the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float speed;

	private Transform trans;

	private Vector3 rotation;

	private void OnEnable()
	{
		StartCoroutine("UpdateRotate");
	}

	private void Start()
	{
		trans = transform;
		rotation = trans.localRotation.eulerAngles;
	}

	private IEnumerator UpdateRotate()
	{
		while (true)
		{
			// The wait comes first, so on the first enable Start has assigned trans before the
			// first rotation.
			yield return new WaitForSeconds(0.016666668f);
			rotation.z -= speed;
			trans.localRotation = Quaternion.Euler(rotation);
		}
	}
}
