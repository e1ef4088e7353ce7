/*
 * Describes a session token for a numeric user ID, with authorization and expiration times.
 */
using System;

namespace Common.WebService
{
	public interface IAccessToken
	{
		int UID { get; set; }

		string SessionToken { get; set; }

		DateTime ExpirationTime { get; set; }

		DateTime AuthorizationTime { get; set; }
	}
}
