/*
 * Pairs a string key with a sequence of SQLite models, as public fields serialized through
 * TypedVistaCodeResponse_JsonConverter.
 */
using Common.Models.Generated;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Common.Models {
	[Newtonsoft.Json.JsonConverter(typeof(TypedVistaCodeResponse_JsonConverter))]
	public class TypedVistaCodeResponse {
		public String Key;
		public IEnumerable<ISQLiteModel> Value;
	}
}
