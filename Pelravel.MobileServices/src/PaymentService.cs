/*
 * Exchanges payment data with an external app through URLs: the request is serialized to JSON,
 * escaped into a data query parameter and launched as an intent, and the reply URL is unescaped
 * and deserialized back. The shared _response completion source links the two halves:
 * SendRequestAction returns its task, and ProcessResponseUrlAction or any exception completes it.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using Pelravel.MobileServices.Abstractions;
using Android.Net;

namespace Pelravel.MobileServices
{
    /// <summary>
    /// Android implementation of the AbstractPaymentService.
    /// </summary>
    public class PaymentService : AbstractPaymentService
    {
        /// <summary>
        /// Android implementation of the <see cref="AbstractPaymentService.ProcessResponseUrlAction"/> method.
        /// </summary>
        /// <param name="url">URL returned from the external app.</param>
        public override void ProcessResponseUrlAction(string url)
        {
            try
            {
                var data = url.Replace(CurrentAppProtocol + "://" + ResponseHost + "/?data=", string.Empty);
                var response = System.Uri.UnescapeDataString(data);
                var paymentResponse = JsonConvert.DeserializeObject<PaymentResponse>(response);
                // TrySetResult does nothing if the task was already completed.
                _response.TrySetResult(paymentResponse);
            }
            catch (Exception ex)
            {
                _response.TrySetException(ex);
            }
        }

        /// <summary>
        /// Android implementation of the <see cref="AbstractPaymentService.SendRequestAction"/> method.
        /// </summary>
        /// <param name="request">Request to send to the external app.</param>
        protected override Task<PaymentResponse> SendRequestAction(PaymentRequest request)
        {
            try
            {
                var paymentData = JsonConvert.SerializeObject(request);
                // Escaping keeps JSON characters such as braces, quotes and ampersands from
                // breaking the URI.
                var dataObject = System.Uri.EscapeDataString(paymentData);
                var uri = Android.Net.Uri.WithAppendedPath(Android.Net.Uri.Parse(ExternalAppProtocol + "://" + RequestHost), "/?data=" + dataObject);

                var intent = new Intent(Intent.ActionDefault, uri);
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                _response.TrySetException(ex);
            }
            return _response.Task;
        }

        protected override void CheckIfNativeAppIsAvailable()
        {
            // A null launch intent means no installed package named ExternalAppPackageName has a
            // launchable activity.
            Intent appIntent = Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage(ExternalAppPackageName);
            if (appIntent == null)
            {
                throw new System.ApplicationException("Designated app, " + ExternalAppPackageName + ", is not found on this device");
            }
        }
    }
}
