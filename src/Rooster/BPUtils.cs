using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace Rooster
{
public static class BPUtils
{
    /// <summary>The scene's T, else the Resources prefab of that name, instantiated.</summary>
    public static T FindOrLoadResource<T>(string name) where T : Component
    {
        T found = UnityEngine.Object.FindObjectOfType<T>();
        if (found != null) return found;
        GameObject prefab = Resources.Load(name) as GameObject;
        if (prefab == null) return null;
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.name = name;
        return go.GetComponent<T>();
    }
}

public static class BPNetworkUtils
{
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    /// <summary>Coroutine body of a GET: waits for the answer, then calls back (bytes, or null and the error).</summary>
    public static IEnumerator Get(string url, Action<byte[], string> done)
    {
        var task = client.GetByteArrayAsync(url);
        yield return null;
        // The answer is taken on the next frame, so it comes at the same game time however fast frames run.
        try { task.Wait(); } catch (AggregateException) { }
        if (task.IsCompletedSuccessfully) done(task.Result, null);
        else done(null, url + ": " + task.Exception.GetBaseException().Message);
    }

    public static IEnumerator DownloadTxt<T>(string url, Action<T> onResult, Action<string> onError)
    {
        return Get(url, (bytes, error) =>
        {
            T result = default(T);
            if (bytes != null)
            {
                try { result = LevelLoader.ParserDataFromJsonString<T>(Encoding.UTF8.GetString(bytes)); }
                catch (Exception e) { error = url + ": " + e.Message; }
            }
            if (error != null) { if (onError != null) onError(error); }
            else if (onResult != null) onResult(result);
        });
    }

    public static IEnumerator DownloadImage(UITexture texture, string url, Action<Texture2D> onTexture)
    {
        return Get(url, (bytes, error) =>
        {
            if (bytes == null) { BPDebug.LogMessage(error); return; }
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(bytes);
            texture.mainTexture = tex;
            if (onTexture != null) onTexture(tex);
        });
    }
}

public static class BPDebug
{
    public static void LogMessage(object message) { Debug.Log(message); }
}
}
