/*
 * Builds each GET URL from the static base address, the path and an optional escaped query, and
 * runs the request as a coroutine on this singleton. A failed request logs a warning and still
 * calls back, with json left null.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Rooster
{
/// <summary>GETs of the ad service at <see cref="address"/>; answers come back on the main thread.</summary>
public class HTTPClientMain : SingletonGame<HTTPClientMain>
{
    public static string address = "http://127.0.0.1";

    public void GET(string path, HTTPData data, Action<HTTPResponseCallback> callback)
    {
        string url = address + path + (data == null ? "" : data.Query());
        StartCoroutine(BPNetworkUtils.Get(url, (bytes, error) =>
        {
            if (error != null) Debug.LogWarning("[HTTP] " + error);
            if (callback != null) callback(new HTTPResponseCallback { json = bytes == null ? null : Encoding.UTF8.GetString(bytes) });
        }));
    }
}

public class HTTPData
{
    string[] keys, values;

    public static HTTPData CreateData(string[] keys, string[] values)
    {
        return new HTTPData { keys = keys, values = values };
    }

    public string Query()
    {
        // Keys and values pair by index: keys {"a","b"} with values {"1",null} give "?a=1&b=".
        return "?" + string.Join("&", keys.Select((k, i) => Uri.EscapeDataString(k) + "=" + Uri.EscapeDataString(values[i] ?? "")));
    }
}

public class HTTPResponseCallback
{
    public string json;
}
}
