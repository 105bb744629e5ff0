// Stand-in for the PoolManager plug-in (PathologicalGames): spawn pools that reuse despawned instances,
// and distance-based target tracking run on each physics step.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict : Dictionary<string, SpawnPool>
	{
		public SpawnPool Create(string name)
		{
			SpawnPool pool = new GameObject(name).AddComponent<SpawnPool>();
			pool.poolName = name;
			this[name] = pool;
			return pool;
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName;
		readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
		readonly Dictionary<Transform, Transform> spawned = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

		public void Register(Transform prefab) { prefabs[prefab.name] = prefab; }

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) { return Spawn(prefabs[prefabName], pos, rot); }

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free)) despawned[prefab] = free = new List<Transform>();
			free.RemoveAll(t => t == null);
			Transform inst;
			if (free.Count > 0)
			{
				inst = free[0];
				free.RemoveAt(0);
				inst.parent = transform;
				inst.position = pos;
				inst.rotation = rot;
			}
			else
			{
				inst = Object.Instantiate(prefab.gameObject, pos, rot).transform;
				inst.parent = transform;
			}
			spawned[inst] = prefab;
			inst.gameObject.SetActive(true);
			return inst;
		}

		/// <summary>
		/// Unlike the plug-in, which by default sends OnSpawned and OnDespawned to the instance,
		/// neither Spawn nor Despawn sends any message here.
		/// </summary>
		public void Despawn(Transform inst)
		{
			Transform prefab;
			inst.gameObject.SetActive(false);
			if (!spawned.TryGetValue(inst, out prefab)) return;
			spawned.Remove(inst);
			inst.parent = transform;
			despawned[prefab].Add(inst);
		}

		void OnDestroy()
		{
			SpawnPool p;
			if (poolName != null && PoolManager.Pools.TryGetValue(poolName, out p) && p == this) PoolManager.Pools.Remove(poolName);
		}
	}

	public class Targetable : MonoBehaviour
	{
		public delegate void OnDetectedDelegate(TargetTracker source);
		internal static readonly List<Targetable> Active = new List<Targetable>();
		OnDetectedDelegate onDetected, onNotDetected;

		public void AddOnDetectedDelegate(OnDetectedDelegate del) { onDetected += del; }

		public void AddOnNotDetectedDelegate(OnDetectedDelegate del) { onNotDetected += del; }

		internal void Raise(TargetTracker source, bool detected)
		{
			OnDetectedDelegate d = detected ? onDetected : onNotDetected;
			if (d != null) d(source);
		}

		void OnEnable() { Active.Add(this); }

		// As the plug-in does, a target that goes away is lost by its trackers at once.
		void OnDisable()
		{
			Active.Remove(this);
			foreach (TargetTracker t in TargetTracker.All.ToArray()) t.Lose(this);
		}
	}

	public class TargetTracker : MonoBehaviour
	{
		public Vector3 range;
		internal static readonly List<TargetTracker> All = new List<TargetTracker>();
		readonly List<Targetable> inRange = new List<Targetable>();

		void OnEnable() { Engine.PhysicsStep += Step; All.Add(this); }

		void OnDisable()
		{
			Engine.PhysicsStep -= Step;
			All.Remove(this);
			inRange.Clear();
		}

		internal void Lose(Targetable t)
		{
			if (inRange.Remove(t)) t.Raise(this, false);
		}

		void Step()
		{
			Vector3 p = transform.position;
			foreach (Targetable t in inRange.ToArray())
				if (!Within(t, p)) Lose(t);
			foreach (Targetable t in Targetable.Active.ToArray())
				if (this != null && enabled && !inRange.Contains(t) && Within(t, p)) { inRange.Add(t); t.Raise(this, true); }
		}

		/// <summary>
		/// Detection here is a distance test in the x-y plane with range.x as the radius, so z and
		/// range's other axes are ignored; the plug-in detects through a trigger collider area
		/// sized from range.
		/// </summary>
		bool Within(Targetable t, Vector3 p)
		{
			if (t == null || !t.enabled || !t.gameObject.activeInHierarchy) return false;
			Collider c = t.GetComponent<Collider>();
			if (c != null && !c.enabled) return false; // detection goes through the target's collider
			Vector3 q = t.transform.position;
			float dx = q.x - p.x, dy = q.y - p.y;
			return dx * dx + dy * dy <= range.x * range.x;
		}
	}
}
