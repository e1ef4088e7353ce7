/*
 * Read-only record of a failed request: headers, response, method, URI and related entity.
 */
namespace Common.Models
{
	public interface IFailedRequestAttempt
	{
		string Headers { get; }
		string RENTADEXResponseJSON { get; }
		string ResponseStatusCode { get; }
		string RequestMethod { get; }
		string RequestURI { get; }
		string EntityType { get; }
		/// <summary>
		/// Both ids are nullable.
		/// </summary>
		int? EntityId { get; }
		int? OrderId { get; }
	}
}
