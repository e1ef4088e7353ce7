/*
 * Numeric cell view model built on the string one. It holds min, max and an optional decimal
 * precision, a stepper with its increment and settable increment and decrement commands, and sign
 * toggling with its own command.
 */
using System.Windows.Input;

namespace Pelravel.CustomForms.IViewModels
{
    public interface INumberPropertyCellViewModel : IStringPropertyCellViewModel
    {
        double Max { get; }
        double Min { get; }
        int? DecimalPrecision { get; }
        int StepperIncrement { get; }
        bool ShowStepper { get; }
        
        bool IsIncrementEnabled { get; }
        ICommand StepperIncrementCommand { get; set; }

        bool IsDecrementEnabled { get; }
        ICommand StepperDecrementCommand { get; set; }

        bool AllowNegativeValue { get; }
        bool ShowPositiveNegative { get; }
        ICommand PositiveNegativeCommand { get; set; }
    }
}
