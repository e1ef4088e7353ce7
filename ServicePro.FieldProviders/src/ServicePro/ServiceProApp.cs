/*
 * Supplies the app type, a cell provider and support-contact details. The app and provider
 * constructors only call their base constructors, so all their behaviour comes from MobileApp and
 * CellProvider.
 */
using Common.Services;
using Forms;
using Forms.Providers;

namespace ServicePro
{
	public class ServiceProApp : MobileApp
    {
        public ServiceProApp()
          : base()
        {
		}

		/// <summary>
		/// These are public static fields, not readonly, so any code may reassign them at runtime.
		/// </summary>
		public static string AppCenterKeyAndroid = "YOUR_APPCENTER_ANDROID_KEY";
		public static string AppCenterKeyiOS = "YOUR_APPCENTER_IOS_KEY";
		public static string AppCenterKeyUWP = "YOUR_APPCENTER_UWP_KEY";
	}

    public class ServiceProCellProvider : CellProvider
    {
        public ServiceProCellProvider()
            : base()
        {
        }
    }

	public class ServiceProSupportInformation : ISupportInformation
	{
		/// <summary>
		/// Each property returns a fixed literal on every read. The UK and Europe numbers match
		/// PhoneNumber, and EuropeEmail matches Email.
		/// </summary>
		public string PhoneNumber => "1-555-555-0100";
		public string UKPhoneNumber => "1-555-555-0100";
		public string EuropePhoneNumber => "1-555-555-0100";

		public string Email => "helpdesk@vendor.example";
		public string EuropeEmail => "helpdesk@vendor.example";

		public string CompanyName => "Example Vendor Co.";
		public string Website => "http://www.vendor.example/";
	}
}
