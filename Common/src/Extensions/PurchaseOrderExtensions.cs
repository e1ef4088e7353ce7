using System;
using Common.Models.Generated;

namespace Common.Extensions
{
    /// <summary>
    /// Extension Methods for <see cref="PurchaseOrder"/>.
    /// </summary>
    public static class PurchaseOrderExtensions
    {
        /// <summary>
        /// Numbers a new purchase order after its order: the order number, the creating user and
        /// the local time to the second, the format code first unless it is DEFAULT; at most
        /// PURCHASEORDERNUMBER_MAXLENGTH characters.
        /// </summary>
        public static void GeneratePurchaseOrderNumber(this PurchaseOrder po, string orderNumber, string formatCode, string userId)
        {
            var number = $"{orderNumber}-{userId}-{DateTime.Now:yyMMddHHmmss}";
            if (!string.IsNullOrEmpty(formatCode) && formatCode != "DEFAULT")
                number = $"{formatCode}-{number}";
            po.PurchaseOrderNumber = number.Length > PurchaseOrder.PURCHASEORDERNUMBER_MAXLENGTH ? number.Substring(0, PurchaseOrder.PURCHASEORDERNUMBER_MAXLENGTH) : number;
        }
    }
}
