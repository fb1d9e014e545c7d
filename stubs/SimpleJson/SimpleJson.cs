// Stand-in replacement for SimpleJson (the one-file JSON library that came with the socket.io client):
// JsonObject, JsonArray and SimpleJson.DeserializeObject, with the text work handed to Newtonsoft.Json.
// As in SimpleJson, parsed JSON is a tree of JsonObject, JsonArray, string, long (whole numbers),
// double (other numbers), bool and null; ToString() of an object or array is its compact JSON text.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJson
{
	public class JsonObject : Dictionary<string, object>
	{
		public override string ToString()
		{
			return SimpleJson.SerializeObject(this);
		}
	}

	public class JsonArray : List<object>
	{
		public override string ToString()
		{
			return SimpleJson.SerializeObject(this);
		}
	}

	public static class SimpleJson
	{
		static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings {
			Formatting = Formatting.None,
			Culture = CultureInfo.InvariantCulture
		});

		public static object DeserializeObject(string json)
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				return FromToken(JToken.ReadFrom(reader));
			}
		}

		// JSON text of a value: JsonObject and other dictionaries as objects, lists and arrays as arrays,
		// other objects by their public fields and properties.
		internal static string SerializeObject(object value)
		{
			StringWriter writer = new StringWriter(CultureInfo.InvariantCulture);
			serializer.Serialize(writer, value);
			return writer.ToString();
		}

		static object FromToken(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					JsonObject obj = new JsonObject();
					foreach (JProperty property in ((JObject)token).Properties())
						obj[property.Name] = FromToken(property.Value);
					return obj;
				case JTokenType.Array:
					JsonArray array = new JsonArray();
					foreach (JToken item in (JArray)token)
						array.Add(FromToken(item));
					return array;
				case JTokenType.Integer:
					object number = ((JValue)token).Value;
					if (number is BigInteger)
						return (double)(BigInteger)number;
					return System.Convert.ToInt64(number, CultureInfo.InvariantCulture);
				case JTokenType.Float:
					return System.Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
