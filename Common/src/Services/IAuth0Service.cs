/*
 * Auth0 login contract: Initialize takes a domain and client id; Login returns an OIDC
 * LoginResult.
 */
using System.Threading.Tasks;
using Auth0.OidcClient;
using IdentityModel.OidcClient;

namespace Common.Services
{
	public interface IAuth0Service
	{
		IAuth0Client Client { get; }
		void Initialize(string domain, string clientId);
		Task<LoginResult> Login();
		Task Logout();
	}
}
