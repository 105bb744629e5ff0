/*
 * Routes warnings and errors to Unity's console; Log discards its message.
 */
using UnityEngine;

public static class D {
	public static void Log(object message) {

	}

	public static void LogW(object message) {
		Debug.LogWarning (message);
	}

	public static void LogE(object message) {
		Debug.LogError (message);
	}

}
