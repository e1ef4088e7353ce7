/*
 * Exposes a single method that returns a Wi-Fi name as a string.
 */
namespace Pelravel.MobileServices.Abstractions
{
    public interface IWifiInfo
    {
        string GetName();
    }
}
