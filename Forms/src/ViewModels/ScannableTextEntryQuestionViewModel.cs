/*
 * Backs a text-entry question whose answer can also be filled by scanning a barcode with the
 * camera. The scan button shows only while the device reports a rear camera and the question is
 * enabled, and the scan command writes the scanned text into ValueAsString.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Models.Generated;
using Forms.Converters;
using Forms.Views;
using Common.Helpers;
using Forms.Helpers;
using Pelravel.MobileServices;
using ViewModels;

namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public class ScannableTextEntryQuestionViewModel : InspectionQuestionResultViewModel
    {
        /// <summary>
        /// Starts from the hardware check, so a device without a rear camera hides the button
        /// unless the setter changes it.
        /// </summary>
        bool _scanButtonVisible = CrossHardwareInfo.Current.HasRearCamera;
        AsyncRelayCommand _scanCommand;

        public ScannableTextEntryQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, IAppSettings appSettings) :
            base(question, questionResult, questionType, appSettings)
        {
            Initialized = true;
        }

        public bool ScanButtonVisible
        {
            // The setter stores only the camera flag, so IsEnabled still gates what bindings see.
            get { return _scanButtonVisible && IsEnabled; }
            set
            {
                SetProperty(ref _scanButtonVisible, value);
            }
        }

        /// <summary>
        /// Built on first read and reused after that.
        /// </summary>
        public AsyncRelayCommand ScanCommand => _scanCommand ?? (_scanCommand = new AsyncRelayCommand(ExecuteScanCommand));

        async Task ExecuteScanCommand(CancellationToken t = default)
        {
            // The scanner's result replaces the current answer text.
            ValueAsString = await BarcodeScannerHelper.ScanBarcode();
        }
    }
}
