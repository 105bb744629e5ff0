using UnityEngine;

namespace Rooster
{
/// <summary>Plain (non-component) singleton, made on first use.</summary>
public class Singleton<T> where T : class, new()
{
    static T instance;
    public static T Instance { get { return instance ?? (instance = new T()); } }
}

/// <summary>
/// Component singleton: the scene's own T when there is one, else one made on a new GameObject
/// and kept across scene loads.
/// </summary>
public class SingletonGame<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
}
