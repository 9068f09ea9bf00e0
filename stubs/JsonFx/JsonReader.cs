// Stand-in for JsonFx (JsonFx.Json): JsonReader.Deserialize hands on to System.Text.Json, with
// public fields read as JsonFx reads them.
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, options);
		}
	}
}
