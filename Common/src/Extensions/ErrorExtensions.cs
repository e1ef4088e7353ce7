/*
 * Builds brace-delimited, newline-separated text dumps of web service errors. A validation error
 * nests one block per field, each built by GetStringForField.
 */
namespace Common.Extensions
{
	using System.Linq;
	using System.Text;
	using Common.WebService;

	public static class ErrorExtensions
	{
		public static string GetStringForError(this GeneralError error)
		{
			return string.Format("{{\nErrorCode: {0}\nException: {1}\nDetails: {2}\n}}", error.ErrorCode, error.Error, error.Details);
		}

		public static string GetStringForError(this ValidationError error)
		{
			var fieldsBuilder = new StringBuilder("\n[\n");
			// A null Fields list gives an empty bracket pair instead of throwing.
			foreach (var field in error.Fields ?? Enumerable.Empty<ValidationField>())
			{
				fieldsBuilder.AppendLine(GetStringForField(field));
				// Adds a blank line between field blocks but not after the last one.
				if (field != error.Fields.Last())
				{
					fieldsBuilder.AppendLine();
				}
			}
			fieldsBuilder.AppendLine("]");

			return string.Format(
				"{{\nRecord: {0}\nErrorCode: {1}\nFields: {2}}}", 
				error.Record, 
				error.ErrorCode, 
				fieldsBuilder.ToString());
		}

		public static string GetStringForField(this ValidationField field)
		{
			return "{\nName: " + field.Name + "\nMessage: " + field.Message + "\n}";			
		}
	}
}
