// Stand-in for Auth0.OidcClient, a sign-in service that is not rebuilt here. The app only holds a
// client of this type (Common.Services.IAuth0Service.Client) and calls none of its members.
namespace Auth0.OidcClient
{
    public interface IAuth0Client
    {
    }
}
