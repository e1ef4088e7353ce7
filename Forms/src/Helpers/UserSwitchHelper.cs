using System.Threading.Tasks;
using Common.Helpers;
using ViewModels;

namespace Forms.Helpers;

/// <summary>
/// Checks that the server can serve a live load before a page syncs from it.
/// </summary>
public class UserSwitchHelper
{
    public static UserSwitchHelper Instance { get; } = new UserSwitchHelper();

    /// <summary>
    /// An offline login first tries to go online. When that fails, or the API can't be reached,
    /// the user is told, the page shows its local data and false is returned.
    /// </summary>
    public async Task<bool> CheckServicePoint(IAsyncPageViewModel page)
    {
        if ((!MobileApp.CurrentApp.LoggedInOffline || await MobileApp.CurrentApp.GoOnline(true)) && ConnectivityHelper.Instance.CanSendAPIRequests)
            return true;

        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotAccessServer, LLR.Instance.MobileCannotSync, LLR.Instance.Ok);
        await page.Reload();
        return false;
    }
}
