// Stand-in of the MiniJSON that the Facebook SDK ships, handed on to System.Text.Json. Objects come
// back as Dictionary<string, object>, arrays as List<object>, whole numbers as long, other numbers
// as double; null or invalid text gives null.
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return Convert(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj, Options);
		}

		private static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					return element.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array:
					return element.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					return element.TryGetInt64(out whole) ? whole : (object)element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
