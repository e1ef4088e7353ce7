/*
 * Builds the About screen's text and actions. The constructor reads the support email, company
 * name and website once through DependencyManager, then fills the read-only labels and texts the
 * page binds to. The two commands hand their work to AsyncHelper. Opening mail or the website
 * shows an alert on the device if it fails. Pressing back hands control to the app's logout
 * confirmation instead of leaving the page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Forms.Helpers;
using Forms.Views;
using Microsoft.AppCenter.Crashes;
using Common.Attributes;
using Common.Helpers;
using Common.Services;
using Common.Factory;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.ViewModels
{
	[ViewType(typeof(AboutPage))]
	public class AboutViewModel : PageViewModel<PageInfo>
	{
		private readonly string _emailText = DependencyManager.GetSupportInfo(x => x.Email);

		private readonly string _companyText = DependencyManager.GetSupportInfo(x => x.CompanyName);

		private readonly string _websiteText = DependencyManager.GetSupportInfo(x => x.Website);

		public AboutViewModel() : base(DependencyManager.GetInfo<PageInfo>(x => x.CreatePage()))
		{
			LocalizationKey = LLR.Instance.AboutServicePro;
			VersionLabel = $"{LLR.Instance.Version}:";
			WebLabel = $"{LLR.Instance.Website}:";
			SupportLabel = LLR.Instance.MobileSendErrorLog;
			// The year comes from the clock when the view model is built, so it stays fixed for
			// the life of this instance.
			CompanyText = $"{LLR.Instance.MobileCopyright}{DateTime.Now.Year} {_companyText}";
			VersionText = LoginHelper.AppVersionString;
			EmailText = _emailText;
			WebsiteText = _websiteText;
		}

		public string VersionLabel { get; }

		public string WebLabel { get; }

		public string SupportLabel { get; }

		public string VersionText { get; }

		public string EmailText { get; }

		public string CompanyText { get; }

		public string WebsiteText { get; }

		/// <summary>
		/// Being expression-bodied, each read of this property creates a new Command.
		/// </summary>
		public Command EmailCommand => new Command(() => AsyncHelper.RunAsync(() => ExecuteEmailCommand()));

		public Command WebsiteCommand => new Command(() => AsyncHelper.RunAsync(() => ExecuteWebsiteCommand()));

		private Task ExecuteEmailCommand()
		{
			return SendEmail(_emailText);
		}

		/// <summary>
		/// Only an exception thrown while ComposeAsync is being called reaches the catch. A task
		/// that ComposeAsync returns and that later faults is passed back to the caller as it is.
		/// </summary>
		private Task SendEmail(string address)
		{
			try
			{
				return Email.ComposeAsync(new EmailMessage { To = new List<string> { address } });
			}
			catch
			{
				return FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileFailure, LLR.Instance.MobileDeviceNotSupportedMessage,
					LLR.Instance.Ok);
			}
		}

		/// <summary>
		/// The catch only records the failure in the flag, and the alert is awaited after the
		/// try/catch. A null or malformed website string makes the Uri constructor throw, which
		/// leads to the same alert as a failed open.
		/// </summary>
		private async Task ExecuteWebsiteCommand()
		{
			bool showWebsiteFailedMessage = false;

			try
			{
				Device.OpenUri(new Uri(_websiteText));
			}
			catch
			{
				showWebsiteFailedMessage = true;
			}

			if (showWebsiteFailedMessage)
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileFailure, LLR.Instance.MobileDeviceNotSupportedMessage,
					LLR.Instance.Ok);
			}
		}

		/// <summary>
		/// Back from this page does not pop it. It asks the app to confirm logout.
		/// </summary>
		public override Task OnBackPressed()
		{
			return MobileApp.CurrentApp.ConfirmLogoutAsync();
		}
	}
}
