/*
 * Extends the string cell view model with placeholder text, plus hex colours for focus glow, each
 * border state, background, text and placeholder.
 */
namespace Pelravel.CustomForms.IViewModels
{
    public interface IEntryPropertyCellViewModel : IStringPropertyCellViewModel
    {
        string PlaceHolderText { get; }

        string FocusGlowColorHex { get; }
        string BorderColorHex { get; }
        string FocusedBorderColorHex { get; }
        string DisabledBorderColorHex { get; }
        string BackgroundColorHex { get; }
        string TextColorHex { get; }
        string PlaceHolderColorHex { get; }
    }
}
