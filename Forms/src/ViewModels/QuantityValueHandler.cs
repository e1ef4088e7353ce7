/*
 * Decides whether a new quantity should replace the old one, refusing empty values, quantities
 * below the recorded serial number count when that check is on, and negatives unless allowed. Each
 * refusal shows an alert and calls the optional reset action.
 */
using Forms.Views;
using Newtonsoft.Json;
using System;
using Common.Helpers;
using Pelravel.MobileServices.Abstractions;

namespace Forms.ViewModels
{
    public class QuantityValueHandler : EntityValueHandler<decimal?>
    {
        public int SerialNumberCount { get; set; }
        public Action ResetAction { get; set; }
        public bool _negativeValueEnabled { get; set; }
        public bool _shouldCheckSerialNumbers { get; set; }

        public QuantityValueHandler(
            bool negativeValueEnabled = false,
            bool shouldCheckSerialNumbers = false)
        {
            _negativeValueEnabled = negativeValueEnabled;
            _shouldCheckSerialNumbers = shouldCheckSerialNumbers;
        }

        public override bool ShouldChange(decimal? oldValue, decimal? newValue)
        {
            // A null new value is always refused, so the comparison below only meets a set new
            // value.
            if (!newValue.HasValue) return false;

            var valuesAreDifferent = !newValue.HasValue ?
                oldValue.HasValue :
                !newValue.Equals(oldValue);

            // With 5 serial numbers and a new value of 3, the message asks to remove 2 and names
            // 3; this check runs first, so a negative value below the count gets this alert
            // instead.
            if(_shouldCheckSerialNumbers && valuesAreDifferent && newValue < SerialNumberCount)
            {
                FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.LowQuantity,
                    string.Format(
                        LLR.Instance.SerialNumberRemovalNeededForQuantity,
                        SerialNumberCount - newValue,
                        newValue),
                    LLR.Instance.Dismiss).ConfigureAwait(false);
                ResetAction?.Invoke();
                return false;
            }

            if(!_negativeValueEnabled && newValue.HasValue && newValue < 0)
            {
                FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.Warning,
                    LLR.Instance.NegativeQuantityIsNotAllowed,
                    LLR.Instance.Cancel);

                ResetAction?.Invoke();
                return false;
            }

            return valuesAreDifferent;
        }
    }
}
