// Stand-in for the payment partner's app, another app on the phone (a payment service: not rebuilt).
// Installed on the stand-in device, it opens the payment requests sent to its address
// (paymentpartner://…/?data=<request>) and answers each at once on the request's callback address
// (<CallbackUrl>/?data=<reply>): declined, nothing paid, unless a test's own call sets another answer.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Android.Content;

namespace Android.App
{
    public static class PaymentPartnerApp
    {
        public const string PackageName = "com.paymentpartner.pay";
        public const string Protocol = "paymentpartner";
        public const string Declined = "{\"AmountPaid\":0,\"Status\":\"Failed\",\"ErrorMessage\":\"Declined\"}";

        /// <summary>The reply to every payment: declined unless a test's own call sets another.</summary>
        public static string Answer { get; set; } = Declined;

        /// <summary>The payment requests it was sent, as the JSON they carried.</summary>
        public static List<string> Requests { get; } = new List<string>();

        /// <summary>Opens a request sent to its address and answers it; false for any other intent.</summary>
        internal static bool Open(Context caller, Intent intent)
        {
            var address = intent?.Data?.ToString() ?? "";
            var data = address.IndexOf("?data=", StringComparison.Ordinal);
            if (!address.StartsWith(Protocol + "://", StringComparison.OrdinalIgnoreCase) || data < 0
                || !caller.PackageManager.InstalledPackages.Contains(PackageName))
                return false;
            var request = System.Uri.UnescapeDataString(address.Substring(data + "?data=".Length));
            Requests.Add(request);
            var callback = (string)JsonNode.Parse(request)?["CallbackUrl"];
            if (!string.IsNullOrEmpty(callback))
                caller.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(callback.TrimEnd('/') + "/?data=" + System.Uri.EscapeDataString(Answer))));
            return true;
        }
    }
}
