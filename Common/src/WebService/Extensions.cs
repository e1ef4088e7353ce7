/*
 * Small web-service helpers: an int? formatter that gives the text "null" for no value, and
 * generic carriers that pair a result value with an error (message, code, flag) and an implemented
 * flag.
 */
namespace Common.WebService
{
	public static class NullableExtensions
	{
		public static string NullString(this int? val)
		{
			return val == null ? "null" : val.Value.ToString();
		}
	}

	public class IntegrationResult<T, TErrorCode>
	{
		public T Value { get; set; }

		public IntegrationResultError<TErrorCode> Error { get; set; }

		public bool WasImplemented { get; set; }
	}

	public class IntegrationResultError<TErrorCode>
	{
		public bool ErrorOccurred { get; set; }
		public string ErrorMessage { get; set; }
		public TErrorCode ErrorCode { get; set; }
	}
}
