// Stand-in for the MiniJSON plug-in: Json.Deserialize, handed on to System.Text.Json. Objects become
// Dictionary<string, object>, arrays List<object>, numbers long or double; text that is not JSON gives null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON {

	public static class Json {

		public static object Deserialize (string json) {
			try {
				using (JsonDocument document = JsonDocument.Parse (json)) {
					return Convert (document.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert (JsonElement element) {
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				return element.EnumerateObject ().ToDictionary (property => property.Name, property => Convert (property.Value));
			case JsonValueKind.Array:
				return element.EnumerateArray ().Select (Convert).ToList ();
			case JsonValueKind.String:
				return element.GetString ();
			case JsonValueKind.Number:
				return element.TryGetInt64 (out long number) ? (object)number : element.GetDouble ();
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
