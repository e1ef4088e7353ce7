/*
 * Describes an identity token: user name and email, its validity times, and the identity server
 * URL.
 */
using System;

namespace Common.WebService
{
	public interface IIdentityToken
	{
		string Name { get; set; }
		string Email { get; set; }

		DateTime AuthorizationTime { get; set; }
		DateTime ExpirationTime { get; set; }

		string IdentityServerURL { get; set; }
	}
}
