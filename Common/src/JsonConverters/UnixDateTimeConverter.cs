/*
 * Turns JSON Unix timestamps in seconds into UTC DateTime values, with null tokens read as null.
 */
using System;
using Newtonsoft.Json;

namespace Common.JsonConverters
{
	public class UnixDateTimeConverter : JsonConverter
	{

		static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.Value == null)
			{
				return null;
			}
			else
			{
				// Seconds are scaled to milliseconds and added to the epoch, so 86400 gives
				// 1970-01-02 UTC; the token must be an integer.
				var milliseconds = (long)reader.Value * (long)1000;
				return _epoch.AddMilliseconds(milliseconds);
			}
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{

		}
	}
}
