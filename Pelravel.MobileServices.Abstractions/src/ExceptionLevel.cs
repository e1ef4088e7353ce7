/*
 * Lists the severity levels that IAnalytics Report calls accept; Warning is their default.
 */
namespace Pelravel.MobileServices.Abstractions
{
    public enum ExceptionLevel
    {
        Warning,
        Error,
        Critical,
        Handled,
        Misc,
        Info,
        Normal
    }
}
