using Common.Models.Generated;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace Common.Models {
	/// <summary>
	/// Reads a TypedVistaCodeResponse: Key names the generated code class, and each item of Value
	/// is read as that class. An unknown Key leaves Value null. Writing is left to the serializer's
	/// default handling.
	/// </summary>
	public class TypedVistaCodeResponse_JsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			serializer.Serialize(writer, value, typeof(TypedVistaCodeResponse));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var json = JObject.Load(reader);
			var returnValue = new TypedVistaCodeResponse { Key = (string)json[nameof(TypedVistaCodeResponse.Key)] };
			var codeType = typeof(Code).Assembly.GetType($"{typeof(Code).Namespace}.{returnValue.Key}");
			if (codeType != null && json[nameof(TypedVistaCodeResponse.Value)] is JArray values)
				returnValue.Value = values.Select(x => (ISQLiteModel)x.ToObject(codeType, serializer)).ToList();
			return returnValue;
		}

		public override bool CanConvert(Type objectType) {
			return objectType == typeof(TypedVistaCodeResponse);
		}

		public override bool CanWrite => false;
	}
}
