/*
 * Wraps JsonFx to turn JSON from a Resources text asset, a file on disk or a plain string into a
 * typed object, and to write an object back to a JSON string.
 */
using System.IO;
using JsonFx.Json;
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
	public static T ParserDataFromTxtFile<T>(string from_file_txt)
	{
		// The cast gives null when no text asset exists at that path, and the next line then
		// throws.
		TextAsset textAsset = Resources.Load(from_file_txt, typeof(TextAsset)) as TextAsset;
		T result = JsonReader.Deserialize<T>(textAsset.text);
		return result;
	}

	public static T ParserDataOnDisk<T>(string file)
	{
		StreamReader streamReader = new StreamReader(file);
		string json = streamReader.ReadToEnd();
		streamReader.Close();
		T result = JsonReader.Deserialize<T>(json);
		return result;
	}

	public static string ExportDataString<T>(T inputDataObj)
	{
		return JsonWriter.Serialize(inputDataObj);
	}

	public static T ParserDataFromJsonString<T>(string json)
	{
		T result = JsonReader.Deserialize<T>(json);
		return result;
	}
}
