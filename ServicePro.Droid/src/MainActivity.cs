using System;
using Android.App;
using Android.Content;
using Android.OS;
using Autofac;
using Common;
using Common.Helpers;
using Common.Services;
using Common.WebService;
using Forms;
using Forms.FieldProviders;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.Caching.Memory;
using Pelravel.CustomForms.Droid;
using Pelravel.CustomForms.Droid.Helpers;
using Pelravel.CustomForms.Helpers;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Plugin.CurrentActivity;
using Plugin.Media;
using Plugin.Permissions;
using ServicePro.FieldProviders;
using ServicePro.Shared.FieldProviders;
using Xamarin.Forms;
using Environment = System.Environment;

namespace ServicePro.Droid
{
    /// <summary>
    /// The app's launcher activity: sets up the platform and the services the shared code reads,
    /// then shows the app.
    /// </summary>
    [Activity(MainLauncher = true)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = AppProtocol)]
    public class MainActivity : CustomFormsAppCompatActivity
    {
        /// <summary>The app's own address scheme, on which the apps it calls answer.</summary>
        public const string AppProtocol = "spmthree";

        /// <summary>
        /// The server address used while the device has none stored (its URL setting); unset, the
        /// app's default stays.
        /// </summary>
        public const string UrlVariable = "SERVICEPRO_URL";

        protected override void Initalize(Bundle bundle)
        {
            CrossCurrentActivity.Current.Activity = this;
            global::Xamarin.Forms.Forms.Init(this, bundle);
            OrientationHelper.Intance.Initialize();
            AppCenter.Start(ServiceProApp.AppCenterKeyAndroid, typeof(Analytics), typeof(Crashes));

            var url = Environment.GetEnvironmentVariable(UrlVariable);
            DependencyManager.Initalize(builder =>
            {
                if (!string.IsNullOrEmpty(url))
                {
                    builder.Register<IAppUrlIdentifier>(x => new AppUrlIdentifier { DefaultURL = url });
                }
                // The app's own folder, which exists on a device.
                var connections = new SQLiteConnectionService();
                connections.Initialize(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));
                builder.RegisterInstance(connections).As<ISQLiteConnectionService>();
                builder.RegisterType<PelravelMessageHandler>().As<IPelravelMessageHandler>();
                builder.RegisterType<PlatformTaskHelper>().As<IPlatformTaskHelper>();
                builder.RegisterType<Auth0Service>().As<IAuth0Service>();
                builder.RegisterType<ServiceProSupportInformation>().As<ISupportInformation>();
            });

            // The analytics choice the user stored applies from the start.
            CrossAnalytics.Current.SetEnabled(DependencyManager.GetService<IAppSettings>().UseAnalytics);
            // The app's version, which the minimum-version check compares with the company's.
            DependencyManager.GetService<IAppSettings>().AppVersion = Xamarin.Essentials.AppInfo.Version.ToString();
            // The payment partner's app takes payment requests at its address and answers on the app's.
            CrossPayment.Current.Initalize("pay", "payment-reply", "paymentpartner", AppProtocol, "com.paymentpartner.pay");
            // The navigation app answers at the address the order header's request names
            // (spmthree://found-location); Android starts it by its package.
            CrossExternalNavigator.Current.Initalize(null, "found-location", null, "spmthree");

            var labels = new LocalizedLabelRepository(() => new MemoryCache(new MemoryCacheOptions()));
            LLR.Instance = labels;
            // The company's settings are read from its database after login; until then, defaults.
            SettingsAbstraction.Initialize(null, null);

            DependencyService.Register<IDialogService, DialogService>();
            // The purchase-order and serviceable-item providers are internal to their assembly,
            // which registers them itself ([assembly: Dependency]).
            DependencyService.Register<IActualTimeFieldProvider, ServiceProActualTimeFieldProvider>();
            DependencyService.Register<IAppointmentFieldProvider, ServiceProAppointmentFieldProvider>();
            DependencyService.Register<ICallFieldProvider, ServiceProCallFieldProvider>();
            DependencyService.Register<ICallNoteFieldProvider, ServiceProCallNoteFieldProvider>();
            DependencyService.Register<IChecklistFieldProvider, ServiceProChecklistFieldProvider>();
            DependencyService.Register<ICustomerContactFieldProvider, ServiceProCustomerContactFieldProvider>();
            DependencyService.Register<ICustomerFieldProvider, ServiceProCustomerFieldProvider>();
            DependencyService.Register<IEquipmentFieldProvider, ServiceProEquipmentFieldProvider>();
            DependencyService.Register<IEquipmentMeterFieldProvider, ServiceProEquipmentMeterFieldProvider>();
            DependencyService.Register<IEquipmentMeterLocationReadingFieldProvider, ServiceProEquipmentMeterLocationReadingFieldProvider>();
            DependencyService.Register<IEquipmentMeterReadingFieldProvider, ServiceProEquipmentMeterReadingFieldProvider>();
            DependencyService.Register<IInspectionFieldProvider, ServiceProInspectionFieldProvider>();
            DependencyService.Register<IInventoryFieldProvider, ServiceProInventoryFieldProvider>();
            DependencyService.Register<IOrderFieldProvider, ServiceProOrderFieldProvider>();
            DependencyService.Register<IOrderNoteFieldProvider, ServiceProOrderNoteFieldProvider>();
            DependencyService.Register<IOrderSegmentFieldProvider, ServiceProOrderSegmentFieldProvider>();
            DependencyService.Register<IOrderSegmentTaskFieldProvider, ServiceProOrderSegmentTaskFieldProvider>();
            DependencyService.Register<IPunchClockFieldProvider, ServiceProPunchClockFieldProvider>();
            DependencyService.Register<IRepairItemFieldProvider, ServiceProRepairItemFieldProvider>();
            DependencyService.Register<IResourceFieldProvider, ServiceProResourceFieldProvider>();
            DependencyService.Register<ITaskFieldProvider, ServiceProTaskFieldProvider>();

            CrossVisual.Current.Initalize(FormsDialoger.Instance, CrossMedia.Current, CrossPermissions.Current, labels,
                CrossGraphicTransformer.Current, SettingsAbstraction.Instance.MobileImageQuality, SettingsAbstraction.Instance.MobileMaxImageHeightOrWidth);

            LoadApplication(new ServiceProApp());
            // As it starts, the app asks for the location its manifest declares (My Map, the tech
            // tracker and location readings only check it).
            _ = MobileApp.CurrentApp.CheckLocationPermissions();

            if (!CrossFileStorage.Current.Initialized)
            {
                MobileApp.CurrentApp.PerformInitalizeForFileStorage();
            }
        }

        /// <summary>An address of the app's scheme: the payment partner's app answering a payment request.</summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            if (intent.DataString?.StartsWith($"{AppProtocol}://{AbstractPaymentService.ResponseHost}/") == true)
            {
                CrossPayment.Current.ProcessResponseUrl(intent.DataString);
            }
        }
    }
}
