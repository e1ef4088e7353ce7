/*
 * Backs a numeric answer cell that has optional stepper and sign-toggle buttons, and keeps the
 * typed value inside the question's Minimum and Maximum. The constructor calls Initalize once to
 * fix the bounds and create the commands. After that, the increment, decrement and sign actions
 * read the current text, snap any out-of-range value to the nearest bound, and write the new text
 * along with the enabled state of both stepper buttons. Most button-driven writes set a shared
 * flag, which ValueAction consumes once so that it skips its own recalculation. The other members
 * fill the cell interface with fixed display settings and forward the info button to NoteCommand.
 */
using Common;
using Common.Attributes;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.CustomForms;
using Pelravel.CustomForms.IViewModels;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using CaseSensitivity = Pelravel.CustomForms.CaseSensitivity;

namespace Forms.ViewModels
{
    [ViewType(typeof(Views.DescriptionPage))]
    public partial class NumericEntryQuestionViewModel : InspectionQuestionResultViewModel, INumberPropertyCellViewModel
    {
        public NumericEntryQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, bool isEnabled, IAppSettings appSettings) :
            base(question, questionResult, questionType, appSettings)
        {
            Initialized = true;
            // Negative values are always allowed here, the stepper is shown only for enabled
            // questions, and each step is 1.
            Initalize(true, question.Maximum, question.Minimum, isEnabled, 1, null);
            IsEnabled = isEnabled;
        }

        public bool DisplaySideBorders => true;

        public bool ShouldWordWrapTitle => WordWrap;

        #region INumberPropertyCellViewModel Interface

        public string ButtonImage => null;
        public string ButtonText => FontIconHelper.Instance.InfoCircle;
        /// <summary>
        /// Reads a color from the app's resource dictionary by key, so that entry must exist and be
        /// a Color or the cast fails.
        /// </summary>
        public string ButtonContentColorHex => ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();
        public double TextFontSize => Device.GetNamedSize(NamedSize.Medium, typeof(PelravelButton));
        public string TextFontFamily => FontIconHelper.Instance.SolidFont;
        public bool DisplayCellButton => true;
        public ICommand CellButtonCommand => NoteCommand;
        public CaseSensitivity TextCaseSensitivity => Pelravel.CustomForms.CaseSensitivity.Uppercase;
        /// <summary>
        /// Alias over ValueAsString that the stepper logic reads and writes as text.
        /// </summary>
        public string ValueAsNullable { get => ValueAsString; set => ValueAsString = value; }
        public bool AllowNegativeValue { get; private set; }
        public double Max { get; private set; }
        public double Min { get; private set; }
        public bool ShowStepper { get; private set; }
        public bool ShowPositiveNegative { get; private set; } = true;
        public int StepperIncrement { get; private set; }
        public ICommand StepperCommand { get; private set; }
        public ICommand ValueCommand { get; set; }
        public bool IsIncrementEnabled { get; private set; }
        public bool IsDecrementEnabled { get; private set; }

        public ICommand StepperIncrementCommand { get; set; }
        public ICommand StepperDecrementCommand { get; set; }
        public ICommand PositiveNegativeCommand { get; set; }

        /// <summary>
        /// Set by the button actions before they write the value, and cleared by the next
        /// ValueAction, which then returns early.
        /// </summary>
        private bool _isButtonChange = false;

        /// <summary>
        /// Takes the question's bounds (swapped when given the wrong way round; a missing one
        /// leaves that side open) and wires the stepper, sign and value commands.
        /// </summary>
        private void Initalize(bool allowNegativeValue, double? max, double? min, bool showStepper, int stepperIncrement, ICommand stepperCommand)
        {
            // A comparison between nullables is false when either side is missing, so the swap
            // only happens when both bounds are given; min 10 and max 2 become min 2 and max 10.
            if (min > max)
                SwapMinMax(ref min, ref max);
            AllowNegativeValue = allowNegativeValue;
            // A missing Maximum leaves the top open. A missing Minimum falls back to 0 unless
            // negatives are allowed, and here they always are, so it falls back to
            // double.MinValue.
            Max = max ?? double.MaxValue;
            Min = min ?? (allowNegativeValue ? double.MinValue : 0);
            ShowStepper = showStepper;
            StepperIncrement = stepperIncrement;
            StepperCommand = stepperCommand;
            StepperIncrementCommand = new Command(IncrementAction);
            StepperDecrementCommand = new Command(DecrementAction);
            PositiveNegativeCommand = new Command(PositiveNegativeAction);
            ValueCommand = new Command(ValueAction);
            var value = GetValueAsDouble();
            // An empty or unparsable value leaves both stepper buttons enabled.
            IsIncrementEnabled = value == null || value < Max;
            IsDecrementEnabled = value == null || value > Min;
        }

        /// <summary>
        /// Returns null for blank or non-numeric text. Parsing follows the current culture.
        /// </summary>
        private double? GetValueAsDouble()
        {
            if (double.TryParse(ValueAsNullable, out var result))
                return result;
            return null;
        }

        private void SwapMinMax(ref double? min, ref double? max)
        {
            var tmp = min;
            min = max;
            max = tmp;
        }

        /// <summary>
        /// The flag properties have plain private setters that raise nothing, so these helpers
        /// raise the change notice themselves.
        /// </summary>
        private void UpdateIsIncrementEnabled(bool newValue)
        {
            IsIncrementEnabled = newValue;
            OnPropertyChanged("IsIncrementEnabled");
        }

        private void UpdateIsDecrementEnabled(bool newValue)
        {
            IsDecrementEnabled = newValue;
            OnPropertyChanged("IsDecrementEnabled");
        }

        private void UpdateValueAsNullable(string newValue)
        {
            ValueAsNullable = newValue;
            OnPropertyChanged("ValueAsNullable");
        }

        /// <summary>
        /// Snaps the value to the lower bound. At Min only moving up is possible, so decrement is
        /// disabled and increment enabled.
        /// </summary>
        private void SetToMin()
        {
            _isButtonChange = true;
            UpdateValueAsNullable(Min.ToString());
            UpdateIsDecrementEnabled(false);
            UpdateIsIncrementEnabled(true);
        }

        private void SetToMax()
        {
            _isButtonChange = true;
            UpdateValueAsNullable(Max.ToString());
            UpdateIsDecrementEnabled(true);
            UpdateIsIncrementEnabled(false);
        }

        /// <summary>
        /// Returns true only for a value inside [Min, Max]. Otherwise it snaps the text to the
        /// bound that was crossed and returns false so the caller stops.
        /// </summary>
        private bool CheckValue(double value)
        {
            if (value < Min)
            {
                SetToMin();
                return false;
            }
            else if (value > Max)
            {
                SetToMax();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Flips the sign of a parsable value. With Min -10 and Max 10, 4 becomes -4 and both
        /// buttons stay enabled; with Min 0 and Max 10, 5 would become -5, so the second check
        /// snaps it to 0 instead.
        /// </summary>
        private void PositiveNegativeAction()
        {
            var value = GetValueAsDouble();
            if (value == null)
                return;

            // A value that is already out of range is first snapped to its bound, and the flip is
            // skipped.
            if (!CheckValue(value.Value))
                return;
            _isButtonChange = true;
            var newValue = value * (-1);
            if (!CheckValue(newValue.Value))
                return;
            UpdateIsIncrementEnabled(newValue < Max);
            UpdateIsDecrementEnabled(newValue > Min);
            UpdateValueAsNullable(newValue.ToString());
        }

        /// <summary>
        /// A blank value starts at Min instead of stepping. Otherwise the step is capped at Max:
        /// with Max 10, step 1 and value 9.5 the result is 10, and increment is disabled.
        /// </summary>
        private void IncrementAction()
        {
            if (String.IsNullOrWhiteSpace(ValueAsNullable))
            {
                SetToMin();
                return;
            }

            var value = GetValueAsDouble();
            if (value == null)
                return;

            if (!CheckValue(value.Value))
                return;

            _isButtonChange = true;

            var calculation = (value + StepperIncrement) >= Max ? Max : value + StepperIncrement;

            UpdateIsIncrementEnabled(calculation < Max);
            UpdateValueAsNullable(calculation.ToString());

            // Moving up always leaves room to move down, so decrement is enabled again.
            if (!IsDecrementEnabled)
                UpdateIsDecrementEnabled(true);
        }

        /// <summary>
        /// Mirrors IncrementAction in the downward direction: with Min 0, step 1 and value 0.5 the
        /// result is 0, and decrement is disabled. A blank value also starts at Min.
        /// </summary>
        private void DecrementAction()
        {
            if (String.IsNullOrWhiteSpace(ValueAsNullable))
            {
                SetToMin();
                return;
            }

            var value = GetValueAsDouble();
            if (value == null)
                return;

            if (!CheckValue(value.Value))
                return;

            var calculation = (value - StepperIncrement) <= Min ? Min : value - StepperIncrement;

            UpdateIsDecrementEnabled(calculation > Min);
            UpdateValueAsNullable(calculation.ToString());

            // Moving down leaves room to move up again.
            if (!IsIncrementEnabled)
                UpdateIsIncrementEnabled(true);
        }

        /// <summary>
        /// When the last change came from a button, the flags are already set, so this call only
        /// clears the flag. Otherwise it recomputes both flags for a parsable value, and does
        /// nothing when the stepper is hidden.
        /// </summary>
        private void ValueAction()
        {
            if (_isButtonChange)
            {
                _isButtonChange = false;
                return;
            }

            var value = GetValueAsDouble();
            if (value == null || !ShowStepper)
                return;
            UpdateIsIncrementEnabled(value < Max);
            UpdateIsDecrementEnabled(value > Min);
        }

        #endregion
    }
}
