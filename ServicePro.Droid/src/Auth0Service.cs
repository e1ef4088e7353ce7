using System.Threading.Tasks;
using Auth0.OidcClient;
using Common.Services;
using IdentityModel.OidcClient;

namespace ServicePro.Droid
{
    /// <summary>
    /// The app's Auth0 sign-in: Auth0's client for the domain and client id that the server's
    /// configuration names.
    /// </summary>
    public class Auth0Service : IAuth0Service
    {
        public IAuth0Client Client { get; private set; }

        public void Initialize(string domain, string clientId)
        {
            Client = new Auth0Client(new Auth0ClientOptions { Domain = domain, ClientId = clientId });
        }

        public Task<LoginResult> Login() => Client.LoginAsync();

        public Task Logout() => Client.LogoutAsync();
    }
}
