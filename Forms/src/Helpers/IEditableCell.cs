using Xamarin.Forms;

namespace Forms.Helpers
{
    /// <summary>
    /// A cell that developer mode can register for editing; EditHelper attaches its tap gesture to
    /// the display name and records which kinds of edit are registered.
    /// </summary>
    public interface IEditableCell
    {
        bool IsLabelEditRegistered { get; set; }

        bool IsFieldVisibilitySettingEditRegistered { get; set; }

        Label DisplayName { get; }
    }
}
