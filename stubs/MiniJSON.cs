// Stand-in for MiniJSON: JsonDecode hands on to System.Text.Json, giving objects as Hashtable
// (IDictionary), arrays as ArrayList (IList), strings, doubles and bools.
using System.Collections;
using System.Linq;
using System.Text.Json;

public class MiniJSON {
	public static object JsonDecode(string json) { return Decode(JsonDocument.Parse(json).RootElement); }

	static object Decode(JsonElement e) {
		switch (e.ValueKind) {
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					table[p.Name] = Decode(p.Value);
				return table;
			case JsonValueKind.Array: return new ArrayList(e.EnumerateArray().Select(Decode).ToArray());
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
