/*
 * Builds a list cell for one order note. The title is the author and creation date, the subtitle
 * is the note type plus its content, and the icon shows whether an attachment exists. It also sets
 * delete permission and, for notes whose required properties are not all valid, an
 * incomplete-colour scheme.
 */
using Common;
using Common.Helpers;
using Common.Models.Generated;
using Xamarin.Essentials;
using Xamarin.Forms;
using Common.Extensions;

namespace Forms.ViewModels {
    public class OrderNoteCellViewModel : NoteCellViewModel {

        public OrderNoteCellViewModel(OrderNote note, IAppSettings appSettings) : base(note.Id, appSettings) {

            CreatedUserId = note.CreatedUserId;
            var createdUser = note.CreatedUser;
            var noteType = note.NoteType;
            var attachment = note.Attachment;

            // A missing user shows the deleted-user label, and a null full name drops the prefix
            // entirely, leaving only the date.
            string userFullNameString = createdUser != null ? createdUser.FullName : LLR.Instance.MobileDeletedUser;
            string userString = userFullNameString == null ? string.Empty : $"{userFullNameString} - ";
            // Prefers the mobile creation time and falls back to CreatedDateTime, converting
            // either from UTC to local time.
            string dateString = note.MobileCreatedDateTime.HasValue ?
                note.MobileCreatedDateTime.UtcToLocal().GetFullDateString() :
                note.CreatedDateTime.UtcToLocal().GetFullDateString();
            string itemUserDateString = $"{userString}{dateString}";

            string noteTypeString = noteType == null ?
                string.Empty : $"{noteType.Value ?? string.Empty} - ";
            string itemContentString = note.Contents ?? string.Empty;
            // Rich-text notes hide their contents and show the type followed by the details label;
            // plain notes give, for example, "Type - text".
            string itemFullContentString =
                (noteType != null && noteType.IsRichText == true) ?
                $"{noteTypeString} {LLR.Instance.MobileNoteDetails}" :
                $"{noteTypeString}{itemContentString}";

            this.ItemTypeString = "order note";
            this.SetTitle(itemUserDateString);
            this.Subtitle = itemFullContentString;
            this.Icon = attachment == null
                ? ImagesHelper.Instance.Note :
                ImagesHelper.Instance.Attachment;
            this.CanDelete = PermissionManager.Instance.HasRight<OrderNote>(
                RightAction.Delete, RightState.Any) ||
                PermissionManager.Instance.HasRight<OrderNote>(
                RightAction.Delete, RightState.Any) && note.Id < 0;
            // The default title colour from app resources, replaced below when the note is
            // incomplete.
            this.TitleColor = ((Color)MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex();
            if (!note.AreAllRequiredPropertiesValid()) {
                // Icon, title and subtitle all take the configured incomplete colour, except that
                // black in the dark theme is swapped for the selectable colour.
                string color = SettingsAbstraction.Instance.MobileIncompleteCellColor;
                // need to account for dark mode default being black
                if (DeviceInfo.Platform != DevicePlatform.UWP && AppInfo.RequestedTheme == AppTheme.Dark && color == "#000000") {
                    color = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                }
                this.ImageColor = color;
                this.TitleColor = color;
                this.SubtitleColor = color;
            }
        }
    }
}
