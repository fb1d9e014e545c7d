// Stand-in replacement for JsonFx.Json (JsonReader) of the JsonFx library: JsonReader.Deserialize<T>(string)
// reads JSON text into the game's data classes, handing the parsing to Newtonsoft.Json.
// As JsonFx does: public fields and properties are filled by name, other JSON members are ignored,
// numbers go into int/float/byte/string members by conversion (1.0 into an int, 12 into a string),
// null leaves a member at its default, arrays go into T[] and List<T>, objects into Dictionary<string, ...>.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings {
			MissingMemberHandling = MissingMemberHandling.Ignore,
			NullValueHandling = NullValueHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
			Culture = CultureInfo.InvariantCulture
		});

		// Empty text gives default(T), as JsonFx's reader does at the end of its input.
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
				return default(T);
			using (JsonTextReader reader = new JsonTextReader(new StringReader(value)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				// Read into a token tree first: converting from it coerces 1.0 into an int member as JsonFx does,
				// where Newtonsoft's text reader would refuse it.
				JToken token = JToken.ReadFrom(reader);
				return token.ToObject<T>(serializer);
			}
		}
	}
}
