/*
 * Initalize takes the request and response hosts plus both apps' protocols, and ProcessResponseUrl
 * takes a URL string. The navigator and payment variants each add one async request method that
 * yields a typed response.
 */
namespace Pelravel.MobileServices.Abstractions
{
    public interface IExternalAppService
    {
        void Initalize(string requestHost, string responseHost, string externalAppProtocol, string currentAppProtocol, string externalAppPackageName = "");

        void ProcessResponseUrl(string url);
    }

    public interface IExternalNavigator : IExternalAppService
    {
        System.Threading.Tasks.Task<NavigatorResponse> OpenNavigator(NavigatorRequest request);
    }

    public interface IPaymentService : IExternalAppService
    {
        System.Threading.Tasks.Task<PaymentResponse> RequestPayment(PaymentRequest request);
    }
}
