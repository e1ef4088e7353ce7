namespace Pelravel.CustomForms.Dialogs
{
    /// <summary>
    /// Dialog asking for one line of text. With InputRegex set, OK is enabled only while the text
    /// matches; a required dialog has no Cancel button; a MaxInputLength of zero means no limit.
    /// </summary>
    public class PelravelInputDialog : PelravelDialogBase
    {
        public PelravelInputDialog(string title)
        {
            Title = title;
        }

        public string PlaceHolder { get; set; }

        public bool IsRequired { get; set; }

        public string InputRegex { get; set; }

        public int MaxInputLength { get; set; }

        /// <summary>
        /// The text entered when the dialog was confirmed.
        /// </summary>
        public string CollectedInput { get; private set; }

        public void SetCollectedInput(string input)
        {
            CollectedInput = input;
        }
    }
}
