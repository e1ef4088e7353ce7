/*
 * A required string cell that, after each value change, runs an async check supplied by the caller
 * and shows a warning alert when the check fails. A null check turns validation off.
 */
using System;
using System.Threading.Tasks;
using Common.Helpers;
using Forms.Providers;
using ViewModels;
using ViewModels.Infos;
using Pelravel.Localization.Interfaces;
using Xamarin.Forms.Internals;

namespace Forms.ViewModels
{
  public class EntityRequiredStringWithValidationCellViewModel : EntityRequiredStringCellViewModel
  {
    

    private Func<string, Task<bool>> _isValid;
    /// <summary>
    /// Set after the first warning and never cleared, so later invalid values show no further
    /// alert.
    /// </summary>
    private bool _hasShownMessage;

    public EntityRequiredStringWithValidationCellViewModel(string value, Func<string, Task<bool>> isValid) : base(
      value, CellProvider.Instance.CreateHandler<string>(),
      DependencyManager.GetInfo<PropertyCellInfo<string>>(x => x.CreateProperty<string>(null)))
    {
      _isValid = isValid;
    }

    protected override async Task OnValueChangedAsync(string newValue)
    {
      await base.OnValueChangedAsync(newValue);

      if (_hasShownMessage == false && _isValid != null)
      {
        // Runs after the base handling and checks the current Value.
        if (await _isValid(Value) == false)
        {
          await FormsDialoger.Instance.DisplayAlert(
            LLR.Instance.Warning,
            LLR.Instance.MobileInvalidValueError,
            LLR.Instance.Ok);

          _hasShownMessage = true;
        }

      }
    }
  }
}
