/*
 * Defines the data passed to and from external-app services and local notifications. Each abstract
 * service class here fixes AbstractExternalAppService to one request/response pair and exposes a
 * named method that only forwards to SendRequest, so initialization and validation stay in the
 * base. The request types extend AppRequest with an app name and callback URL, and the response
 * types extend AppResponse with an error message. The notification types carry per-platform
 * options whose defaults are set by property initializers.
 */
using Pelravel.Localization.Interfaces;
using System;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    public class AppRequest 
    {
        public string AppName { get; set; }

        /// <summary>
        /// Optional callback URL supplied by the caller; nothing here validates it.
        /// </summary>
        public string CallbackUrl { get; set; }    
    }

    public class AppResponse 
    {
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Navigation entry point: OpenNavigator goes through SendRequest, so it throws before any
    /// navigation when Initalize was not called or the request is null.
    /// </summary>
    public abstract class AbstractExternalNavigator : AbstractExternalAppService<NavigatorRequest, NavigatorResponse>, IExternalNavigator
    {
        public Task<NavigatorResponse> OpenNavigator(NavigatorRequest request)
        {
            return SendRequest(request);
        }
    }

    public class NavigatorRequest : AppRequest 
    {
        /// <summary>
        /// Coordinates are plain doubles with no range check here; an unset request keeps 0, 0.
        /// </summary>
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public class NavigatorResponse : AppResponse 
    {
    }

    /// <summary>
    /// Property initializers give a new notification the channel "General", heads-up display,
    /// auto-cancel and the recommendation category. Every other field keeps its type default until
    /// set, so the bool flags start false and NotifyTime starts at DateTime.MinValue.
    /// </summary>
    public class LocalNotification
    {
        public string Android_ChannelId { get; set; } = "General";

        public bool Android_ShouldDisplayHeadsUp { get; set; } = true;

        public bool Android_IsAutoCancel { get; set; } = true;

        /// <summary>
        /// The static getter is read at construction and yields the string
        /// "CATEGORY_RECOMMENDATION".
        /// </summary>
        public string Android_Category { get; set; } = Android_Categories.CATEGORY_RECOMMENDATION;

        public string Title { get; set; }

        public string Body { get; set; }

        public int Id { get; set; }

        public DateTime NotifyTime { get; set; }

        public bool ShouldVibrate { get; set; }

        public bool ShouldMakeNoise { get; set; }

        public bool ShouldLightUp { get; set; }

        public string Android_SmallIcon { get; set; }

        public string Android_LargeIcon { get; set; }

        public bool AllowNotificationTap { get; set; }

        public string TapURL { get; set; }

        public string UWP_NotificationImage { get; set; }

        /// <summary>
        /// Nullable, so null means no expiration value was set; the explicit initializer matches
        /// the default.
        /// </summary>
        public DateTime? UWP_ExperationTime { get; set; } = null;

        public bool UWP_IsReminderNotification { get; set; }

        public string iOS_Category { get; set; }
    }

    /// <summary>
    /// These constants come from Android.Support.V4.App.NotificationCompat Class Fields.
    /// </summary>
    public static class Android_Categories
    {
        /// <summary>
        /// Notification is an alarm or timer.
        /// </summary>
        public static string CATEGORY_ALARM { get { return "CATEGORY_ALARM"; } }
        /// <summary>
        /// Notification is an incoming call (voice or video) or similar synchronous communication request.
        /// </summary>
        public static string CATEGORY_CALL { get { return "CATEGORY_CALL"; } }
        /// <summary>
        /// Notification is an asynchronous bulk message (email).
        /// </summary>
        public static string CATEGORY_EMAIL { get { return "CATEGORY_EMAIL"; } }
        /// <summary>
        /// Notification indicates an error in background processing.
        /// </summary>
        public static string CATEGORY_ERROR { get { return "CATEGORY_ERROR"; } }
        /// <summary>
        /// Notification reports a calendar event.
        /// </summary>
        public static string CATEGORY_EVENT { get { return "CATEGORY_EVENT"; } }
        /// <summary>
        /// Notification is a direct or group message from the sender.
        /// </summary>
        public static string CATEGORY_MESSAGE { get { return "CATEGORY_MESSAGE"; } }
        /// <summary>
        /// Notification indicates progress in the foreground of an operation.
        /// </summary>
        public static string CATEGORY_PROGRESS { get { return "CATEGORY_PROGRESS"; } }
        /// <summary>
        /// Notification indicates promotional content, such as a special offer or sale.
        /// </summary>
        public static string CATEGORY_PROMO { get { return "CATEGORY_PROMO"; } }
        /// <summary>
        /// Notification provides a specific, relevant reccommendation by the application.
        /// </summary>
        public static string CATEGORY_RECOMMENDATION { get { return "CATEGORY_RECOMMENDATION"; } }
        /// <summary>
        /// Notification is a user-scheduled reminder.
        /// </summary>
        public static string CATEGORY_REMINDER { get { return "CATEGORY_REMINDER"; } }
        /// <summary>
        /// Notification is related to running the application in the background.
        /// </summary>
        public static string CATEGORY_SERVICE { get { return "CATEGORY_SERVICE"; } }
        /// <summary>
        /// Notification is a general social media update.
        /// </summary>
        public static string CATEGORY_SOCIAL { get { return "CATEGORY_SOCIAL"; } }
        /// <summary>
        /// Notification gives ongoing information about device or contextual status.
        /// </summary>
        public static string CATEGORY_STATUS { get { return "CATEGORY_STATUS"; } }
        /// <summary>
        /// Notification is a system or device status update.
        /// </summary>
        public static string CATEGORY_SYSTEM { get { return "CATEGORY_SYSTEM"; } }
        /// <summary>
        /// Notification is a media transport control for playback.
        /// </summary>
        public static string CATEGORY_TRANSPORT { get { return "CATEGORY_TRANSPORT"; } }
    }

    /// <summary>
    /// Adds a circular area around a point to the inherited notification fields. Entry and exit
    /// detection both start enabled, and the separate enter and exit title and body texts sit
    /// beside the inherited Title and Body.
    /// </summary>
    public class ProximityNotification : LocalNotification
    {
        public bool ShouldDetectEnter { get; set; } = true;

        public bool ShouldDetectExit { get; set; } = true;

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// No unit or range is enforced here; an unset radius is 0.
        /// </summary>
        public double ProximityRadius { get; set; }

        public string EnterTitle { get; set; }

        public string EnterBody { get; set; }

        public string ExitTitle { get; set; }

        public string ExitBody { get; set; }
    }

    /// <summary>
    /// Settings entry point with the same forwarding and checks as the navigator: OpenAppSettings
    /// returns the task from SendRequest.
    /// </summary>
    public abstract class AbstractOSSettings : AbstractExternalAppService<SettingsRequest, SettingsResponse>, IOSSettings
    {
        public Task<SettingsResponse> OpenAppSettings(SettingsRequest request)
        {
            return SendRequest(request);
        }
    }

    /// <summary>
    /// Unlike the other requests, its own values have only getters and are set once by a
    /// constructor, so they cannot be changed after the request is built. AppName and CallbackUrl
    /// stay settable through AppRequest.
    /// </summary>
    public class SettingsRequest : AppRequest 
    {
        private IOSSettingsLocalization _localization;

        public IOSSettingsLocalization Localization
        {
            get { return _localization; }
        }

        private bool _shouldStartSettingsWithinCurrentWindow;

        public bool ShouldStartSettingsWithinCurrentWindow
        {
            get { return _shouldStartSettingsWithinCurrentWindow; }
        }

        private object _dialogStyle;

        public object DialogStyle
        {
            get { return _dialogStyle; }
        }

        private System.Collections.Generic.IEnumerable<string> _permissionChoices;

        public System.Collections.Generic.IEnumerable<string> PermissionChoices
        {
            get { return _permissionChoices; }
        }

        /// <summary>
        /// Dialog form: starts outside the current window, with AppName and CallbackUrl set to
        /// empty strings.
        /// </summary>
        public SettingsRequest(object dialogStyle,
                                System.Collections.Generic.IEnumerable<string> permissionChoices,
                                IOSSettingsLocalization localization)
            : this(false, dialogStyle, permissionChoices, localization, String.Empty, String.Empty) { }

        /// <summary>
        /// Window form: leaves DialogStyle and PermissionChoices null, so code reading them must
        /// handle null.
        /// </summary>
        public SettingsRequest(bool startWithinWindow, IOSSettingsLocalization localization)
            : this(startWithinWindow, null, null, localization, String.Empty, String.Empty) { }

        /// <summary>
        /// Full form that the other two chain to; the arguments are stored as given, without null
        /// checks.
        /// </summary>
        public SettingsRequest(bool startWithinWindow,
                                object dialogStyle,
                                System.Collections.Generic.IEnumerable<string> permissionChoices,
                                IOSSettingsLocalization localization,
                                string appName,
                                string callBackUrl)
        {
            _shouldStartSettingsWithinCurrentWindow = startWithinWindow;
            _dialogStyle = dialogStyle;
            _permissionChoices = permissionChoices;
            _localization = localization;
            AppName = appName;
            CallbackUrl = callBackUrl;
        }
    }

    public class SettingsResponse : AppResponse
    {
    }

    /// <summary>
    /// Payment entry point: RequestPayment forwards to SendRequest, so the base initialization and
    /// null checks apply before any payment is sent.
    /// </summary>
    public abstract class AbstractPaymentService : AbstractExternalAppService<PaymentRequest, PaymentResponse>, IPaymentService
    {
        public Task<PaymentResponse> RequestPayment(PaymentRequest request)
        {
            return SendRequest(request);
        }
    }

    public class PaymentCustomer 
    {
        public string Email { get; set; }

        public string FirstName { get; set; }

        /// <summary>
        /// Nullable, so a customer can be described without a numeric id.
        /// </summary>
        public int? Id { get; set; }

        public string LastName { get; set; }
    }

    public class PaymentRequest : AppRequest 
    {
        public PaymentCustomer Customer { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Decimal keeps exact cents, avoiding binary floating-point rounding of amounts.
        /// </summary>
        public decimal Total { get; set; }

        public bool ForceLogout { get; set; }

        public bool DisableCustomerAccess { get; set; }

        public bool DisableAmountChange { get; set; }
    }

    public class PaymentResponse : AppResponse 
    {
        /// <summary>
        /// The nullable fields stay null when the response does not supply them, which keeps "not
        /// given" apart from zero.
        /// </summary>
        public decimal? AmountPaid { get; set; }

        public int? CustomerId { get; set; }

        public int? AccountId { get; set; }

        public int? PaymentId { get; set; }

        /// <summary>
        /// StringEnumConverter makes Newtonsoft.Json read and write this enum as its name rather
        /// than its number; null stays null.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public PaymentType? PaymentType { get; set; }

        public string PaymentSubType { get; set; }

        public string PurchaseOrderNumber { get; set; }

        /// <summary>
        /// Not nullable, so when the value is absent it takes the enum's zero value.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public PaymentStatus Status { get; set; }

        public string LastFour { get; set; }
    }
}
