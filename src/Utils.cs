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
		string[] array = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		gameObject.name = array[array.Length - 1];
		if (dontDetroyOnLoad)
		{
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		gameObject.SetActive(setActive);
		gameObject.transform.parent = parent;
		return gameObject;
	}

	public static GameObject LoadPrefapNGUI(string path, bool setActive, bool dontDetroyOnLoad, GameObject parent)
	{
		GameObject gameObject = NGUITools.AddChild(parent, (GameObject)Resources.Load(path));
		string[] array = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		gameObject.name = array[array.Length - 1];
		if (dontDetroyOnLoad)
		{
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		gameObject.SetActive(setActive);
		return gameObject;
	}

	public static void Sort(this GameObject go, string layer)
	{
		Renderer[] componentsInChildren = go.GetComponentsInChildren<Renderer>();
		if (componentsInChildren != null)
		{
			Renderer[] array = componentsInChildren;
			foreach (Renderer renderer in array)
			{
				renderer.sortingLayerName = layer;
				renderer.sortingOrder = 100;
			}
		}
	}

	public static string ConvertSecondToTimer(int second)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(second);
		return string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
	}

	public static string Encrypt(string toEncrypt, bool useHashing)
	{
		byte[] array2;
		byte[] bytes = Encoding.UTF8.GetBytes(toEncrypt);
		string s = "ENCRYPTION_KEY_PLACEHOLDER";
		if (useHashing)
		{
			MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] bytes2 = Encoding.UTF8.GetBytes(s);
			array2 = mD5CryptoServiceProvider.ComputeHash(bytes2);
			mD5CryptoServiceProvider.Clear();
		}
		else
		{
			array2 = Encoding.UTF8.GetBytes(s);
		}
		TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();
		tripleDESCryptoServiceProvider.Key = array2;
		tripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
		tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
		ICryptoTransform cryptoTransform = tripleDESCryptoServiceProvider.CreateEncryptor();
		byte[] array = cryptoTransform.TransformFinalBlock(bytes, 0, bytes.Length);
		tripleDESCryptoServiceProvider.Clear();
		return Convert.ToBase64String(array, 0, array.Length);
	}

	public static string Decrypt(string cipherString, bool useHashing)
	{
		byte[] array2;
		byte[] array = Convert.FromBase64String(cipherString);
		string s = "ENCRYPTION_KEY_PLACEHOLDER";
		if (useHashing)
		{
			MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			array2 = mD5CryptoServiceProvider.ComputeHash(bytes);
			mD5CryptoServiceProvider.Clear();
		}
		else
		{
			array2 = Encoding.UTF8.GetBytes(s);
		}
		TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();
		tripleDESCryptoServiceProvider.Key = array2;
		tripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
		tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
		ICryptoTransform cryptoTransform = tripleDESCryptoServiceProvider.CreateDecryptor();
		byte[] bytes2 = cryptoTransform.TransformFinalBlock(array, 0, array.Length);
		tripleDESCryptoServiceProvider.Clear();
		return Encoding.UTF8.GetString(bytes2);
	}

	public static int TryDecrypt(string data, Action callback)
	{
		int result = 0;
		try
		{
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
