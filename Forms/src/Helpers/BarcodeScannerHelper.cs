/*
 * Wraps one shared ZXing scanner, built once in the static constructor with the default overlay
 * and localized bottom text, so one caller can start a scan while another cancels it.
 */
using System;
using System.Threading.Tasks;
using ZXing.Mobile;

namespace Forms.Helpers
{
    public static class BarcodeScannerHelper
    {
        private static MobileBarcodeScanner scanner;
        static BarcodeScannerHelper()
        {
            scanner = new MobileBarcodeScanner{
                UseCustomOverlay = false,
                BottomText = Common.Helpers.LLR.Instance.MobileBarcodeScannerPageBottom
            };
            IsScannerActive = false;
        }

        private static bool IsScannerActive;

        public static async Task<string> ScanBarcode()
        {
            IsScannerActive = true;
            var result = await scanner.Scan(new MobileBarcodeScanningOptions { AutoRotate = false });

            IsScannerActive = false;
            
            // A null result, where no barcode came back, becomes an empty string rather than null.
            return result != null ? result.Text : string.Empty;
        }
        public static bool CancelActiveScanner()
        {
            // Cancel is forwarded only while a scan is running, and the return value says whether
            // one was cancelled.
            if (IsScannerActive)
            {
                scanner.Cancel();

                return true;
            }
            return false;
        }
    }
}
