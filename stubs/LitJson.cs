// Stand-in for LitJson, handed on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
	public class JsonData
	{
		JsonElement element;

		public JsonData(JsonElement element)
		{
			this.element = element;
		}

		public JsonData this[string key]
		{
			get { return new JsonData(element.GetProperty(key)); }
		}

		public JsonData this[int index]
		{
			get { return new JsonData(element[index]); }
		}

		public int Count
		{
			// Count throws on an object here; LitJson's Count also counts an object's keys.
			get { return element.GetArrayLength(); }
		}

		public ICollection<string> Keys
		{
			get { return element.EnumerateObject().Select(p => p.Name).ToList(); }
		}

		public static explicit operator int(JsonData data)
		{
			return data.element.GetInt32();
		}

		public static explicit operator string(JsonData data)
		{
			return data.element.GetString();
		}
	}

	public static class JsonMapper
	{
		static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		public static JsonData ToObject(string json)
		{
			return new JsonData(JsonDocument.Parse(json).RootElement);
		}

		public static T ToObject<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
