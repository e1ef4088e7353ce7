/*
 * Guards decimal order line fields such as quantity and unit price against negative entries unless
 * negatives are enabled. A rejected value shows a warning picked from the field name and runs
 * ResetAction. Null values are turned into zero before the change is handled and before the
 * property is saved.
 */
using Common.Helpers;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Threading.Tasks;

namespace Forms.ViewModels
{
    public class OrderLinePricingValueHandler : EntityValueHandler<decimal?>
    {
        public Action ResetAction { get; set; }

        private bool _negativeValueEnabled { get; set; }

        private string warningMessage { get; set; }

		public OrderLinePricingValueHandler(bool negativeValueEnabled, string fieldName) : base()
        {
            _negativeValueEnabled = negativeValueEnabled;
            // Any field name besides "Quantity" and "UnitPrice" gets the generic negative-value
            // message.
            switch (fieldName)
            {
                case "Quantity":
                    warningMessage = LLR.Instance.NegativeQuantityIsNotAllowed;
                    break;
                case "UnitPrice":
                    warningMessage = LLR.Instance.NegativePriceIsNotAllowed;
                    break;
                default:
                    warningMessage = LLR.Instance.NegativeValuesNotAllowed;
                    break;
            }
        }

        public override bool ShouldChange(decimal? oldValue, decimal? newValue)
        {
            // Null and zero pass; only a value strictly below zero is refused, and only when
            // negatives are disabled.
            if (!_negativeValueEnabled && newValue.HasValue && newValue < 0)
            {
                FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, warningMessage, LLR.Instance.Cancel);
                ResetAction?.Invoke();
                return false;
            }

            return true;
        }

        public override Task HandleChange<TInfo>(TInfo propertyInfo, decimal? oldValue, decimal? newValue, bool IsRequired)
        {
            // A cleared field (null) is handed on as 0m, so clearing stores zero rather than null.
            var newDecimal = 0.0m;
            if (newValue != null)
                newDecimal = newValue.Value;

            return base.HandleChange(propertyInfo, oldValue, newDecimal, IsRequired);
        }

        public override Task<int> SaveEntityProperty<TInfo>(TInfo propertyInfo, params object[] args)
        {
            // Expects at least one argument; a null first argument is replaced by the boxed int 0,
            // not a decimal.
            if (args[0] == null)
                args[0] = 0;
            return base.SaveEntityProperty(propertyInfo, args);
        }
    }
}
