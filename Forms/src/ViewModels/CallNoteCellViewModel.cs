/*
 * Builds the list cell for one call note. The title joins the creator's name, or a deleted-user
 * text when no creator is loaded, with the creation time converted to local time. The subtitle
 * joins the note type value with the note contents. The icon shows whether an attachment exists.
 * Notes whose required properties are not all valid get one configured colour on the image, title
 * and subtitle.
 */
using Common;
using Common.Attributes;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;

namespace Forms.ViewModels
{
    public class CallNoteCellViewModel : NoteCellViewModel
    {
        public CallNoteCellViewModel(CallNote note, IAppSettings appSettings) : base(note.Id, appSettings)
        {
            CreatedUserId = note.CreatedUserId;

            var createdUser = note.CreatedUser;
            var noteType = note.NoteType;
            var attachment = note.Attachment;

            var userTitlePart = createdUser != null ? createdUser.FullName : LLR.Instance.MobileDeletedUser;
            // A null name leaves the prefix empty, so the title is then just the date; a name "A
            // B" gives "A B - " followed by the date.
            userTitlePart = userTitlePart == null ? string.Empty : $"{userTitlePart} - ";

            var datetimeTitlePart = note.CreatedDateTime.UtcToLocal().GetFullDateString();

            var titleString = $"{userTitlePart}{datetimeTitlePart}";

            // A note type whose Value is null still adds the separator, giving " - " before the
            // contents.
            var noteTypeSubtitlePart = noteType == null ? string.Empty : $"{noteType.Value ?? string.Empty} - ";
            var contentsSubtitlePart = note.Contents ?? string.Empty;

            var subtitleString = $"{noteTypeSubtitlePart}{contentsSubtitlePart}";

            ItemTypeString = "call note";

            SetTitle(titleString);
            Subtitle = subtitleString;
            Icon = attachment == null ? ImagesHelper.Instance.Note : ImagesHelper.Instance.Attachment;
            // Only a negative Id allows deletion: -3 can be deleted, while 0 or 5 cannot.
            CanDelete = note.Id < 0;

            if (!note.AreAllRequiredPropertiesValid())
            {
                var color = SettingsAbstraction.Instance.MobileIncompleteCellColor;

                // Only the exact "#000000" is replaced, and only off UWP while the dark theme is
                // requested; a value such as "#000001" is kept as configured.
                if (Xamarin.Essentials.DeviceInfo.Platform != Xamarin.Essentials.DevicePlatform.UWP && Xamarin.Essentials.AppInfo.RequestedTheme == Xamarin.Essentials.AppTheme.Dark && color == "#000000")
                {
                    color = ((Xamarin.Forms.Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                }

                ImageColor = color;
                TitleColor = color;
                SubtitleColor = color;
            }
        }
    }
}
