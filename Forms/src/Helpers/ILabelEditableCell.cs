using Xamarin.Forms;

namespace Forms.Helpers
{
    /// <summary>
    /// A cell whose label can be edited in developer mode: the dirty image marks an edited label
    /// and GetKey gives the localization key the label is stored under.
    /// </summary>
    public interface ILabelEditableCell : IEditableCell
    {
        Image DirtyImage { get; }

        string GetKey(global::ViewModels.IViewModel bc = null);
    }
}
