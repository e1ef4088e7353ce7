/*
 * Backs a single-line text question and presents it to the custom form entry cell through the two
 * cell interfaces. The constructor sets the letter casing from the question's case-sensitivity
 * code, with no placeholder and no value command. Most cell members are fixed values: side borders
 * are shown, and the cell button is an info-circle icon in the app's ServiceProBlue color that
 * runs NoteCommand.
 */
using System.Windows.Input;
using Common.Attributes;
using Common.Models.Generated;
using Forms.Converters;
using Forms.Views;
using Common.Helpers;
using Forms.Helpers;
using Pelravel.CustomForms;
using Pelravel.CustomForms.IViewModels;
using Xamarin.Forms;
using CaseSensitivity = Pelravel.CustomForms.CaseSensitivity;

namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public class TextEntryQuestionViewModel : InspectionQuestionResultViewModel,
        IEntryPropertyCellViewModel, IStringPropertyCellViewModel
    {
        public TextEntryQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, IAppSettings appSettings) :
            base(question, questionResult, questionType, appSettings)
        {
            Initialized = true;
            // Falls back to "A" when the question, its case sensitivity or its code is null.
            Initalize(question?.CaseSensitivity?.CodeNumber ?? "A", null);
        }

        /// <summary>
        /// Can be called again to replace all three settings at once. The casing string is mapped
        /// to CaseSensitivity by StringToCaseSensitivityConverter.
        /// </summary>
        public void Initalize(string casing, string placeHolderText,  ICommand valueCommand = null)
        {
            TextCaseSensitivity = StringToCaseSensitivityConverter.Convert(casing);
            PlaceHolderText = placeHolderText;
            ValueCommand = valueCommand;
        }

        public bool DisplaySideBorders => true;

        public bool ShouldWordWrapTitle => WordWrap;

        public string ButtonImage => null;

        public string ButtonText => FontIconHelper.Instance.InfoCircle;

        /// <summary>
        /// Looked up in the application resources on every read. The cast throws if that resource
        /// is not a Color.
        /// </summary>
        public string ButtonContentColorHex => ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();

        /// <summary>
        /// Uses the platform's Medium named size for PelravelButton.
        /// </summary>
        public double TextFontSize => Device.GetNamedSize(NamedSize.Medium, typeof(PelravelButton));

        public string TextFontFamily => FontIconHelper.Instance.SolidFont;

        public bool DisplayCellButton => true;

        public ICommand CellButtonCommand => NoteCommand;

        /// <summary>
        /// Reads and writes go straight to ValueAsString, so both names always hold the same text.
        /// </summary>
        public string ValueAsNullable
        {
            get { return ValueAsString; }
            set { ValueAsString = value; }
        }

        public CaseSensitivity TextCaseSensitivity { get; private set; }

        public string PlaceHolderText { get; private set; }

        public string FocusGlowColorHex { get; private set; }

        public string BorderColorHex { get; private set; }

        public string FocusedBorderColorHex { get; private set; }

        public string DisabledBorderColorHex { get; private set; }

        public string BackgroundColorHex { get; private set; }

        public string TextColorHex { get; private set; }

        public string PlaceHolderColorHex { get; private set; }

        public ICommand ValueCommand { get; set; }
    }
}
