/*
 * Offers call, copy and email actions for contact details through one lazily created shared
 * instance, and shows localized alerts instead of letting platform exceptions escape.
 * DisplayPhoneNumber shows an action sheet and sends the chosen button either to OpenDialerAsync
 * or to the clipboard. The dialer methods use the phone dialer on iOS and Android and launch a
 * tel: URI on UWP.
 */
using System;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Services;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.Helpers
{
    public class ContactHelper
    {
        private readonly IDialoger _dialoger;
        private readonly ILLR _llr;

        private readonly string telUrlProtocol = "tel:";
        /// <summary>
        /// The button labels are read once per instance and compared with the text the action sheet
        /// returns, which is how the chosen action is recognised.
        /// </summary>
        private readonly string CallString = LLR.Instance.MobileContactCall;
        private readonly string CopyString = LLR.Instance.MobileContactCopy;
        
        protected ContactHelper(IDialoger dialoger, ILLR llr)
        {
            _dialoger = dialoger;
            _llr = llr;
        }

        private static ContactHelper _instance;

        public static ContactHelper Instance
        {
            get
            {
                // Created on first access with the app-wide dialog service and localized strings.
                // Because the constructor is protected, other code gets the instance through this
                // property.
                return _instance ?? (_instance = new ContactHelper(FormsDialoger.Instance, LLR.Instance));
            }
        }

        public async Task OpenDialerAsync(string phoneNumber)
        {
            try
            {
                if (Device.RuntimePlatform != Device.UWP)
                {
                    Xamarin.Essentials.PhoneDialer.Open(phoneNumber);
                }
                else
                {
                    await Xamarin.Essentials.Launcher.OpenAsync(telUrlProtocol + phoneNumber);
                }
            }
            catch
            {
                await _dialoger.DisplayAlert(LLR.Instance.Warning,
                LLR.Instance.MobileCallNotSupported, LLR.Instance.Ok);
            }
        }

        /// <summary>
        /// This is the synchronous variant of OpenDialerAsync. The tasks from the UWP launch and
        /// from the alert are not awaited, so the method returns without waiting for them.
        /// </summary>
        public void OpenDialer(string phoneNumber)
        {
            try
            {
                if (Device.RuntimePlatform != Device.UWP)
                {
                    Xamarin.Essentials.PhoneDialer.Open(phoneNumber);
                }
                else
                {
                    Xamarin.Essentials.Launcher.OpenAsync(telUrlProtocol + phoneNumber);
                }
            }
            catch
            {
                _dialoger.DisplayAlert(LLR.Instance.Warning,
                LLR.Instance.MobileCallNotSupported, LLR.Instance.Ok);
            }
        }

        public async Task DisplayPhoneNumber(string number)
        {
            bool failed = false;
            try
            {
                string[] buttons = new string[] { CallString, CopyString };

                // The Cancel text becomes the cancel button, and null means there is no
                // destructive button. The result is the text of the pressed button.
                var action = await _dialoger.DisplayActionSheet(number, LLR.Instance.Cancel,
                null, buttons);

                if (action == CallString)
                {
                    await OpenDialerAsync(number);
                }
                else if (action == CopyString)
                {
                    // Clipboard failures get their own alert here, so they do not reach the
                    // generic not-supported message below.
                    try
                    {
                        await Xamarin.Essentials.Clipboard.SetTextAsync(number);
                        await _dialoger.DisplayAlert(LLR.Instance.MobileCopied,
                        LLR.Instance.MobileCopiedPhoneNumber, LLR.Instance.Ok);
                    }
                    catch
                    {
                        await _dialoger.DisplayAlert(LLR.Instance.Warning,
                        LLR.Instance.MobileUnableToCopyPhoneNumber, LLR.Instance.Cancel);
                    }
                }
            }
            catch
            {
                failed = true;
            }

            // The alert is shown outside the try block, so a failure in the action sheet itself
            // ends in the not-supported message.
            if (failed)
            {
                await _dialoger.DisplayAlert(LLR.Instance.MobileNotSupported,
                LLR.Instance.MobileDeviceNotSupportedMessage, LLR.Instance.Ok);
            }
        }

        public async Task ExecuteEmailCommand(string email)
        {
            bool failed = false;
            try
            {
                // Opens a composer with an empty subject and body, addressed to the given email.
                // Any exception leads to the not-supported alert.
                await Xamarin.Essentials.Email.ComposeAsync(new Xamarin.Essentials.EmailMessage(string.Empty, string.Empty, email));
            }
            catch (System.Exception)
            {
                failed = true;
            }

            if (failed)
            {
                await _dialoger.DisplayAlert(LLR.Instance.MobileNotSupported,
                LLR.Instance.MobileDeviceNotSupportedMessage, LLR.Instance.Ok);
            }
        }

        public Task ExecuteNoContactCommand()
        {
            return _dialoger.DisplayAlert(LLR.Instance.MissingContactInfoTitle,
                        LLR.Instance.MissingContactInfoBody, LLR.Instance.Ok);

        }
    }
}
