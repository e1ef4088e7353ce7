// Stand-in for the Auth0 sign-in (a sign-in service, not rebuilt here; README): the app's settings
// keep Auth0 off, and a sign-in asked for anyway ends in an error the login page reports.
using System.Threading.Tasks;
using Auth0.OidcClient;
using Common.Services;
using IdentityModel.OidcClient;

namespace ServicePro.Droid
{
    public class Auth0Service : IAuth0Service
    {
        public IAuth0Client Client { get; private set; }

        public void Initialize(string domain, string clientId)
        {
        }

        public Task<LoginResult> Login()
        {
            return Task.FromResult(new LoginResult("Auth0 sign-in is not available on this device."));
        }

        public Task Logout()
        {
            return Task.CompletedTask;
        }
    }
}
