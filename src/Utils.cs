/*
 * Holds static helpers: tk2d button and sprite-ordering extensions, and prefab loading that names
 * each instance after the last segment of its Resources path. It also covers renderer layer
 * sorting, a minutes-and-seconds formatter, and TripleDES string encryption with Base64 output.
 * Decrypt reverses Encrypt only when both use the same useHashing flag. TryDecrypt builds on
 * Decrypt to read an integer and falls back to 0.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class Utils
{
	public static void RegisterButtonListener(this tk2dButton button, tk2dButton.ButtonHandlerDelegate listener)
	{
		button.ButtonDownEvent += listener;
	}

	public static void SortSpriteTk2d(this tk2dSprite sprite, int sortOrder)
	{
		sprite.SortingOrder = sortOrder;
		// Iterating a Transform visits only direct children. Each child with a tk2d sprite or
		// clipped sprite and no CircleTool is drawn one order above the parent.
		foreach (Transform item in sprite.transform)
		{
			if (item.GetComponent(typeof(tk2dSprite)) || item.GetComponent(typeof(tk2dClippedSprite)))
			{
				if (!item.GetComponent(typeof(CircleTool)))
				{
					if (item.GetComponent(typeof(tk2dSprite)))
					{
						item.GetComponent<tk2dSprite>().SortingOrder = sortOrder + 1;
					}
					else if (item.GetComponent(typeof(tk2dClippedSprite)))
					{
						item.GetComponent<tk2dClippedSprite>().SortingOrder = sortOrder + 1;
					}
				}
			}
		}
	}

	public static GameObject LoadPrefab(string path, bool setActive, bool dontDetroyOnLoad, Transform parent)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate((GameObject)Resources.Load(path));
		string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		// A path such as "UI/Popup/Shop" names the instance "Shop", replacing Unity's "(Clone)"
		// name.
		gameObject.name = parts[parts.Length - 1];
		if (dontDetroyOnLoad)
		{
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		gameObject.SetActive(setActive);
		gameObject.transform.parent = parent;
		return gameObject;
	}

	public static GameObject LoadPrefabNGUI(string path, bool setActive, bool dontDetroyOnLoad, GameObject parent)
	{
		GameObject gameObject = NGUITools.AddChild(parent, (GameObject)Resources.Load(path));
		string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		gameObject.name = parts[parts.Length - 1];
		if (dontDetroyOnLoad)
		{
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		gameObject.SetActive(setActive);
		return gameObject;
	}

	public static void Sort(this GameObject go, string layer)
	{
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		if (renderers != null)
		{
			foreach (Renderer renderer in renderers)
			{
				renderer.sortingLayerName = layer;
				// Every active renderer in the object and its children gets the same layer and a
				// fixed order of 100.
				renderer.sortingOrder = 100;
			}
		}
	}

	public static string ConvertSecondToTimer(int second)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(second);
		// Only the minutes and seconds components are shown, so hours are dropped: 3725 seconds is
		// 1:02:05 and formats as "02:05".
		return string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
	}

	public static string Encrypt(string toEncrypt, bool useHashing)
	{
		byte[] keyArray;
		byte[] bytes = Encoding.UTF8.GetBytes(toEncrypt);
		string key = "ENCRYPTION_KEY_PLACEHOLDER";
		// With hashing, the key is the 16-byte MD5 digest of the key text. Without it, the raw
		// UTF-8 bytes are used and must be a length TripleDES accepts.
		if (useHashing)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] keyBytes = Encoding.UTF8.GetBytes(key);
			keyArray = md5.ComputeHash(keyBytes);
			md5.Clear();
		}
		else
		{
			keyArray = Encoding.UTF8.GetBytes(key);
		}
		TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();
		tripleDes.Key = keyArray;
		// ECB uses no IV, so the output depends only on the key and input, and Decrypt needs
		// nothing extra to reverse it.
		tripleDes.Mode = CipherMode.ECB;
		tripleDes.Padding = PaddingMode.PKCS7;
		ICryptoTransform cryptoTransform = tripleDes.CreateEncryptor();
		byte[] result = cryptoTransform.TransformFinalBlock(bytes, 0, bytes.Length);
		tripleDes.Clear();
		return Convert.ToBase64String(result, 0, result.Length);
	}

	public static string Decrypt(string cipherString, bool useHashing)
	{
		byte[] keyArray;
		// Throws a FormatException on input that is not valid Base64.
		byte[] bytes = Convert.FromBase64String(cipherString);
		string key = "ENCRYPTION_KEY_PLACEHOLDER";
		if (useHashing)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] keyBytes = Encoding.UTF8.GetBytes(key);
			keyArray = md5.ComputeHash(keyBytes);
			md5.Clear();
		}
		else
		{
			keyArray = Encoding.UTF8.GetBytes(key);
		}
		TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();
		tripleDes.Key = keyArray;
		tripleDes.Mode = CipherMode.ECB;
		tripleDes.Padding = PaddingMode.PKCS7;
		ICryptoTransform cryptoTransform = tripleDes.CreateDecryptor();
		byte[] result = cryptoTransform.TransformFinalBlock(bytes, 0, bytes.Length);
		tripleDes.Clear();
		return Encoding.UTF8.GetString(result);
	}

	public static int TryDecrypt(string data, Action callback)
	{
		int result = 0;
		try
		{
			// Any failure invokes the callback and returns 0, whether from bad Base64, a wrong key
			// or padding, or text that is not an integer.
			result = int.Parse(Decrypt(data, true));
		}
		catch (Exception)
		{
			if (callback != null)
			{
				callback();
			}
		}
		return result;
	}
}
