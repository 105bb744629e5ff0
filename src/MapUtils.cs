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
		if (MapUtils.selectAreaList.Count > 0)
		{
			return MapUtils.selectAreaList;
		}
		GameObject[] array = GameObject.FindGameObjectsWithTag("SelectArea");
		for (int i = 0; i < array.Length; i++)
		{
			MapPosition item = new MapPosition(i, array[i].transform.position, Mathf.RoundToInt(array[i].transform.position.y * 10f));
			MapUtils.selectAreaList.Add(item);
		}
		return MapUtils.selectAreaList;
	}

	public static void ResetMap()
	{
		MapUtils.selectAreaList.Clear();
	}
}
