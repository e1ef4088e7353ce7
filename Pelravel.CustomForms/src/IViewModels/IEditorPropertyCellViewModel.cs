/*
 * Extends the string cell view model with hex colour strings for focus glow, each border state,
 * background and text.
 */
namespace Pelravel.CustomForms.IViewModels
{
    public interface IEditorPropertyCellViewModel : IStringPropertyCellViewModel
    {
        string FocusGlowColorHex { get; }
        string BorderColorHex { get; }
        string FocusedBorderColorHex { get; }
        string DisabledBorderColorHex { get; }
        string BackgroundColorHex { get; }
        string TextColorHex { get; }
    }
}
