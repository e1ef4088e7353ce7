/*
 * Adds a settable string value, a case rule and an optional maximum length.
 */
namespace Pelravel.CustomForms.IViewModels
{
    public interface IStringPropertyCellViewModel : ICommonPropertyCellViewModel
    {
        string ValueAsNullable { get; set; }
        CaseSensitivity TextCaseSensitivity { get; }
        int? MaxStringLength { get; }
    }
}
