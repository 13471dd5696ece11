// Stand-in for JsonFx: JsonReader.Deserialize<T> hands the text on to System.Text.Json, filling
// public fields (the game's value objects hold fields, not properties), names matched in any case.
using System.Text.Json;

namespace JsonFx.Json {
	public class JsonReader {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			IncludeFields = true,
			PropertyNameCaseInsensitive = true
		};

		public static T Deserialize<T>(string value) {
			return JsonSerializer.Deserialize<T>(value, options);
		}
	}
}
