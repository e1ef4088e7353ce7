/*
 * Supplies the shared labels for dialogs, pickers and search, such as OK, Yes, No, Save and the
 * date and time picker titles. Each property forwards to the matching LLR.Instance entry, so one
 * object serves both IViewLocalization and ICommonLocalization. Nothing is cached here: each
 * getter reads LLR.Instance on every access, so a label always reflects what LLR.Instance returns
 * at that moment.
 */
using Pelravel.Localization.Interfaces;
using Common.Helpers;

namespace Forms.ViewModels {
    class ServiceableItemCellViewModelLocalization : IViewLocalization, ICommonLocalization {
        public string Ok { get { return LLR.Instance.Ok; } }
        public string Dismiss { get { return LLR.Instance.Dismiss; } }
        public string Done { get { return LLR.Instance.Done; } }
        public string Cancel { get { return LLR.Instance.TakeDefault; } }
        public string Yes { get { return LLR.Instance.Yes; } }
        public string No { get { return LLR.Instance.No; } }
        public string Clear { get { return LLR.Instance.Clear; } }
        public string Search { get { return LLR.Instance.Search; } }
        public string Filter { get { return LLR.Instance.Filter; } }
        public string Warning { get { return LLR.Instance.Warning; } }
        public string Retry { get { return LLR.Instance.Retry; } }
        public string Save { get { return LLR.Instance.Save; } }
        public string Confirm { get { return LLR.Instance.Confirm; } }
        public string Delete { get { return LLR.Instance.Delete; } }
        public string Minutes { get { return LLR.Instance.Minutes; } }
        public string Hours { get { return LLR.Instance.Hours; } }
        public string EnterTime { get { return LLR.Instance.EnterTime; } }
        public string TimePickerTitle { get { return LLR.Instance.TimePickerTitle; } }
        public string DatePickerTitle { get { return LLR.Instance.DatePickerTitle; } }
        public string TimeSpanPickerTitle { get { return LLR.Instance.TimeSpanPickerTitle; } }
    }
}
