using System;
using System.Threading.Tasks;

namespace Pelravel.CustomForms.Dialogs
{
    /// <summary>
    /// Dialog asking for two lines of text, each with its own placeholder, pattern and length
    /// limit, as PelravelInputDialog does for one.
    /// </summary>
    public class PelravelMultiInputDialog : PelravelDialogBase
    {
        private string _primaryInput;
        private string _secondaryInput;

        public PelravelMultiInputDialog(string title)
        {
            Title = title;
        }

        public string PrimaryPlaceHolder { get; set; }

        public string SecondaryPlaceHolder { get; set; }

        public bool IsRequired { get; set; }

        public string PrimaryInputRegex { get; set; }

        public string SecondaryInputRegex { get; set; }

        public int PrimaryMaxInputLength { get; set; }

        public int SecondaryMaxInputLength { get; set; }

        public void SetCollectedInput(string primaryInput, string secondaryInput)
        {
            _primaryInput = primaryInput;
            _secondaryInput = secondaryInput;
        }

        /// <summary>
        /// Shows the dialog; onInput gets both texts once it is confirmed, and is not called when it
        /// is cancelled.
        /// </summary>
        public async Task Show(Action<string, string> onInput, bool runOnMainUi = false)
        {
            if (await ShowAndWait(runOnMainUi))
            {
                onInput?.Invoke(_primaryInput, _secondaryInput);
            }
        }
    }
}
