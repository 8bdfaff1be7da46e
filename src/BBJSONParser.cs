/*
 * Decoding parses the text into a JsonDocument and turns its elements, recursively, into plain
 * collections and boxed values. Encoding walks such a tree recursively with a Utf8JsonWriter into
 * a memory stream and returns the bytes as UTF-8 text. The two directions share no state.
 */
using System.Collections;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// JSON text to and from Hashtable (objects), ArrayList (arrays), string, int (integral numbers
/// in range) or double, bool and null. System.Text.Json does the reading and writing.
/// </summary>
public static class BBJSONParser {

	/// <summary>
	/// Returns null when the text is not valid JSON.
	/// </summary>
	public static object JsonDecode(string json) {
		try {
			// Elements are valid only while the document lives, so the whole tree is converted
			// before the using block disposes it.
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return objectFromElement(document.RootElement);
			}
		} catch (JsonException) {
			return null;
		}
	}

	static object objectFromElement(JsonElement element) {
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty property in element.EnumerateObject()) {
				// A repeated property name keeps its last value, because the indexer overwrites
				// the earlier one.
				table[property.Name] = objectFromElement(property.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in element.EnumerateArray()) {
				list.Add(objectFromElement(item));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			double number = element.GetDouble();
			// Whole numbers in int range become int, so 3.0 gives 3, while 2.5 or 3e10 stay
			// double.
			if (number == System.Math.Floor(number) && number >= int.MinValue && number <= int.MaxValue) {
				return (int)number;
			}
			return number;
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		}
		// Null, and any other kind, ends here as null.
		return null;
	}

	public static string JsonEncode(object json) {
		using (MemoryStream stream = new MemoryStream()) {
			JsonWriterOptions options = new JsonWriterOptions();
			// Relaxed escaping writes non-ASCII and HTML-sensitive characters as they are rather
			// than as escapes.
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options)) {
				writeObject(writer, json);
			}
			// The writer has been disposed by now, which flushes its output into the stream before
			// ToArray reads it.
			return System.Text.Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	static void writeObject(Utf8JsonWriter writer, object value) {
		if (value == null) {
			writer.WriteNullValue();
		} else if (value is string) {
			writer.WriteStringValue((string)value);
		} else if (value is bool) {
			writer.WriteBooleanValue((bool)value);
		} else if (value is IDictionary) {
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value) {
				// Keys are written by ToString, so an int key 5 becomes the name "5".
				writer.WritePropertyName(entry.Key.ToString());
				writeObject(writer, entry.Value);
			}
			writer.WriteEndObject();
		} else if (value is IList) {
			writer.WriteStartArray();
			foreach (object item in (IList)value) {
				writeObject(writer, item);
			}
			writer.WriteEndArray();
		} else if (value is double) {
			writer.WriteNumberValue((double)value);
		} else {
			writer.WriteNumberValue((int)value);
		}
	}
}
