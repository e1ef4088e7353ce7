/*
 * View model for a multi-line text question, shown on DescriptionPage. It marks itself initialized
 * right after the base constructor has loaded the stored answer, so only later edits are saved and
 * logged. The editor binds through ValueAsNullable to ValueAsString, and the cell button opens the
 * note page through NoteCommand.
 */
namespace Forms.ViewModels
{
    using Common.Attributes;
    using Common.Database;
    using Common.Helpers;
    using Common.Models;
    using Common.Models.Generated;
    using Forms.Converters;
    using Forms.Helpers;
    using Forms.Views;
    using Pelravel.CustomForms;
    using Pelravel.CustomForms.IViewModels;
    using System.Windows.Input;
    using Xamarin.Forms;
    using CaseSensitivity = Pelravel.CustomForms.CaseSensitivity;
    using Device = Xamarin.Forms.Device;

    [ViewType(typeof(DescriptionPage))]
    public class MultiLineTextEntryQuestionViewModel : InspectionQuestionResultViewModel, IEditorPropertyCellViewModel
    {
        public MultiLineTextEntryQuestionViewModel(
            InspectionQuestion question,
            InspectionQuestionResult questionResult,
            QuestionType questionType,
            IAppSettings appSettings)
            : base(question, questionResult, questionType, appSettings)
        {
            // Set after the base constructor, so the answer loaded from questionResult is not
            // written back to the database or logged as a change.
            Initialized = true;

            Initalize(
                question?.CaseSensitivity?.CodeNumber ?? "A",
                null);
        }

        /// <summary>
        /// Converts the casing code, such as the "A" default, into the editor's CaseSensitivity and
        /// stores the optional value command.
        /// </summary>
        public void Initalize(string casing, string placeHolderText, ICommand valueCommand = null)
        {
            TextCaseSensitivity = StringToCaseSensitivityConverter.Convert(casing);
            ValueCommand = valueCommand;
        }

        #region IStringPropertyCellViewModel

        public bool DisplaySideBorders => true;
        /// <summary>
        /// Follows the label's WordWrap, which LabelCommand toggles.
        /// </summary>
        public bool ShouldWordWrapTitle => WordWrap;
        public string ButtonImage => null;
        public string ButtonText => FontIconHelper.Instance.InfoCircle;

        public string ButtonContentColorHex => ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();

        public double TextFontSize => Device.GetNamedSize(NamedSize.Medium, typeof(PelravelButton));

        public string TextFontFamily => FontIconHelper.Instance.SolidFont;

        public bool DisplayCellButton => true;

        public ICommand CellButtonCommand => NoteCommand;

        /// <summary>
        /// Maps the editor's text onto ValueAsString, so whitespace-only text clears Value to null.
        /// </summary>
        public string ValueAsNullable
        {
            get
            {
                return ValueAsString;
            }
            set
            {
                ValueAsString = value;
            }
        }

        public ICommand ValueCommand { get; set; }
        public CaseSensitivity TextCaseSensitivity { get; private set; }
        public string FocusGlowColorHex { get; private set; }
        public string BorderColorHex { get; private set; }
        public string FocusedBorderColorHex { get; private set; }
        public string DisabledBorderColorHex { get; private set; }
        public string BackgroundColorHex { get; private set; }
        public string TextColorHex { get; private set; }

        #endregion
    }
}
