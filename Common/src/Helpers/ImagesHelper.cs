/*
 * Supplies image file paths for the UI from one shared instance, and each path property joins a
 * folder prefix with a fixed file name when it is read. The prefixes start empty, so the paths are
 * bare file names until the IsWindows setter is given true. That call switches the main images to
 * one folder and the about images to another. It also records the main folder, without its
 * trailing slash, in a static field. Because paths are rebuilt on every read, a value read before
 * that call differs from one read after it.
 */
using ViewModels;

namespace Common.Helpers
{
    /// <summary>
    /// The shared instance comes from Instance, but the class declares no constructor, so other
    /// instances can still be made; each starts with its own empty prefixes.
    /// </summary>
    public class ImagesHelper : ICellImage
    {
        /// <summary>
        /// Prefix for most image paths, and empty unless IsWindows was set true; for example Phone
        /// is "phone.png" before that and "Forms.UWP/Assets/phone.png" after it.
        /// </summary>
        private string _assets = string.Empty;
        /// <summary>
        /// Separate prefix read only by AboutMenu and About, so on Windows those two resolve under
        /// "Assets/" instead of the folder held in _assets.
        /// </summary>
        private string _aboutAssets = string.Empty;

        /// <summary>
        /// Static and shared by every instance; it stays null until some instance gets IsWindows
        /// set to true.
        /// </summary>
        private static string _standardAssetsFolder;

        private static ImagesHelper _instance;

        public static string StandardAssetsFolder => _standardAssetsFolder;

        /// <summary>
        /// Creates the instance on the first read and returns that same object on every later read.
        /// </summary>
        public static ImagesHelper Instance => _instance ?? (_instance = new ImagesHelper());

        /// <summary>
        /// Write-only switch: false is ignored and does not clear prefixes set by an earlier true,
        /// so the change only goes one way.
        /// </summary>
        public bool IsWindows
        {
            set
            {
                if (value)
                {
                    _assets = "Forms.UWP/Assets/";

                    _aboutAssets = "Assets/";

                    // Drops the last character, the trailing slash: "Forms.UWP/Assets/" (17
                    // characters) becomes "Forms.UWP/Assets".
                    _standardAssetsFolder = _assets.Substring(0, _assets.Length - 1);
                }
            }
        }

        /// <summary>
        /// Each property from here on concatenates when it is read, so it returns a new string
        /// built from whatever _assets holds at that moment.
        /// </summary>
        public string Phone => _assets + "phone.png";
        public string CellPhone => _assets + "cellphone.png";
        public string Email => _assets + "email.png";
        public string Fax => _assets + "fax.png";
        public string Twitter => _assets + "twitter.png";
        public string Facebook => _assets + "facebook.png";
        public string Numeric => _assets + "numeric.png";
        public string Hidden => _assets + "hidden.png";
        public string Arrow => _assets + "arrow.png";
        public string Filter => _assets + "filter.png";
        public string Segment => _assets + "segment.png";
        public string Attachment => _assets + "attachment.png";
        public string Company => _assets + "company.png";
        public string ContactMenu => _assets + "contact_menu.png";
        public string OrderTab => _assets + "order.png";
        public string AppointmentTab => _assets + "trip.png";
        public string SyncTab => _assets + "sync.png";
        public string Trash => _assets + "delete.png";
        public string Add => _assets + "add.png";
        public string Camera => _assets + "camera.png";
        public string Check => _assets + "check.png";
        public string User => _assets + "user.png";
        public string Photo => _assets + "photo.png";
        public string Location => _assets + "location.png";
        public string Scan => _assets + "scan.png";
        public string Web => _assets + "web.png";
        public string Save => _assets + "save.png";
        public string LeftMenu => _assets + "left_menu.png";
        public string Required => _assets + "required.png";
        public string AlertTab => _assets + "alert_tab.png";
        public string AlertTabActive => _assets + "alert_tab_act.png";
        public string MoreTab => _assets + "more_tab.png";
        public string InspectionTab => _assets + "inspect.png";
        public string InspectionMenu => _assets + "inspect_menu.png";
        public string InspectionMenuDisabled => _assets + "inspect_menu_dis.png";
        public string SettingTab => _assets + "setting_tab.png";
        public string MeterBlue => _assets + "meter_blue.png";
        public string PartMenu => _assets + "part_menu.png";
        public string Reading => _assets + "reading.png";
        public string InfoMenu => _assets + "info_menu.png";
        public string AssetMenu => _assets + "asset_menu.png";
        public string SummaryMenu => _assets + "summary_menu.png";
        public string Component => _assets + "component.png";
        public string HourMenu => _assets + "hour_menu.png";
        public string InspectionComplete => _assets + "complete_inspect.png";
        public string TaskMenu => _assets + "task_menu.png";
        public string Note => _assets + "note.png";
        public string Timer => _assets + "timer.png";
        public string ClockActive => _assets + "clock_orange.png";
        public string Stop => _assets + "stop.png";
        public string Start => _assets + "start.png";
        public string Shopping_Cart => _assets + "shopping_cart.png";
        public string Exit => _assets + "exit.png";
        public string LocationDisabled => _assets + "blank_location_icon.png";
        public string DownArrow => _assets + "down_arrow.png";
        public string InfoDrawer => _assets + "info_drawer.png";
        public string Logout => _assets + "logout.png";

        /// <summary>
        /// These two read _aboutAssets rather than _assets, so they follow the other folder.
        /// </summary>
        public string AboutMenu => _aboutAssets + "about_menu.png";
        public string About => _aboutAssets + "about_image.png";

        public string AlertOrangeSmall => _assets + "alert_orange_small.png";

        public string ErrorRedSmall => _assets + "error_red_small.png";

        public string CheckBoxChecked => _assets + "checked_checkbox.png";

        public string CheckBoxUnChecked => _assets + "unchecked_checkbox.png";

        public string ExpandArrow => _assets + "expand_arrow.png";

        public string CollapseArrow => _assets + "collapse_arrow.png";

        public string TraceRoute => _assets + "trace_route.png";

        public string ClusterGps => _assets + "cluster_icon.png";

        /// <summary>
        /// Phone and tablet versions are separate files under the same prefix, and the caller picks
        /// which property to read.
        /// </summary>
        public string NextAppointment_Phone => _assets + "next_appt_phone.png";

        public string NextAppointment_Tablet => _assets + "next_appt_tablet.png";

        public string TargetGps_Phone => _assets + "target_phone.png";

        public string TargetGps_Tablet => _assets + "target_tablet.png";

        public string ServerTechGps => _assets + "user_gps.png";

        public string CompleteInspectionGps => _assets + "complete_inspect_gps.png";

        public string LocationGps => _assets + "location_gps.png";

        public string TimerGps => _assets + "timer_gps.png";

        public string TripGps => _assets + "trip_gps.png";

        public string SignGps => _assets + "sign_gps.png";

        public string LocalNotificationIcon => _assets + "local_notification.png";

        public string SyncLocalNotificationIcon => _assets + "sync_ln.png";

        /// <summary>
        /// As with every property above, only the file name is fixed here, and the folder comes
        /// from _assets at read time.
        /// </summary>
        public string GoTo_Asset => _assets + "goTo_asset.png";
    }
}
