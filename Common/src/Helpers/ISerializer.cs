/*
 * Contract wrapping Newtonsoft JSON serialization. Most operations come in sync and async pairs:
 * object to body string, string to object, stream to object with optional leave-open and buffer
 * size settings, and JSON to a string-to-string dictionary. Current exposes the underlying
 * JsonSerializer.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Common.Helpers
{
	public interface ISerializer
	{
		JsonSerializer Current { get; }

		string GetBodyString(object content);

		Task<string> GetBodyStringAsync(object content);

		T GetObject<T>(string json);

		Task<T> GetObjectAsync<T>(string json);

		/// <summary>
		/// Both stream overloads default shouldLeaveStreamOpen to false and bufferSize to null.
		/// </summary>
		T GetObjectFromStream<T>(Stream stream, bool shouldLeaveStreamOpen = false, int? bufferSize = null);

		Task<T> GetObjectFromStreamAsync<T>(Stream stream, bool shouldLeaveStreamOpen = false, int? bufferSize = null);

		Dictionary<string,string> DeserializeJsonGeneric(string content);

		Task<Dictionary<string, string>> DeserializeJsonGenericAsync(string content);

		/// <summary>
		/// Only async form, with an int result.
		/// </summary>
		Task<int> GetJsonId(string content);
	}
}
