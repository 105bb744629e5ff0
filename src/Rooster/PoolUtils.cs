/*
 * Wraps the PathologicalGames pool registered as "Pools", which is looked up on each call; Spawn
 * returns the spawned instance's component of type T.
 */
using PathologicalGames;
using UnityEngine;

namespace Rooster
{
/// <summary>Spawns and despawns through the pool "Pools".</summary>
public static class PoolUtils
{
    static SpawnPool Pool { get { return PoolManager.Pools["Pools"]; } }

    public static T Spawn<T>(Transform prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        // GetComponent gives null when the prefab lacks a T.
        return Pool.Spawn(prefab, position, rotation).GetComponent<T>();
    }

    public static T Spawn<T>(string prefabName, Vector3 position, Quaternion rotation) where T : Component
    {
        return Pool.Spawn(prefabName, position, rotation).GetComponent<T>();
    }

    public static void Despawn(Transform instance)
    {
        Pool.Despawn(instance);
    }
}
}
