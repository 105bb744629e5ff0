// Stand-in for the JsonFx library (JsonFx.Json): reads and writes JSON through Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string json)
		{
			return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value) { return JsonConvert.SerializeObject(value); }
	}
}
