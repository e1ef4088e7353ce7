/*
 * Presents a URL stored as a "label|url" string. Reads return only the text after the last '|',
 * and writes put the current DisplayValue in front as the label. A click command opens the URL in
 * the system browser, or shows a warning alert when it is blank.
 */
using Common.Attributes;
using Common.Helpers;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public class EntityUrlCellViewModel : PropertyCellViewModel<string, IPropertyCellInfo<string>, IValueHandler<string>>, IUrlCellViewModel
    {
        bool _isClicked;
        string _displayValue;
        ICommand _clickedCommand;

        public EntityUrlCellViewModel(string value, IValueHandler<string> valueHandler, IPropertyCellInfo<string> info) : base(value, valueHandler, info)
        {
        }

        public string DisplayValue
        {
            get
            {
                return _displayValue;
            }
            set
            {
                SetProperty(ref _displayValue, value);
            }
        }

        protected override string GetValue()
        {
            // A stored "Docs|example.com" yields "example.com"; a value with no '|' is returned
            // whole, and null becomes an empty string.
            var convertedValue = _value == null ? string.Empty : _value.ToString();
            if (!convertedValue.Contains('|'))
            {
                return convertedValue;
            }
            else
            {
                return convertedValue.Split('|').LastOrDefault();
            }
        }

        protected override void SetValue(string value)
        {
           // An empty string clears the value to null; otherwise DisplayValue becomes the label,
           // so with DisplayValue "Docs", "example.com" is stored as "Docs|example.com".
           _value = value == string.Empty ? null : _displayValue+"|"+value;
        }

        protected override bool PerformValidation(string oldValue, string newValue)
        {
            return !string.IsNullOrWhiteSpace(newValue);
        }

        public ICommand ClickedCommand => _clickedCommand ?? (_clickedCommand = new AsyncRelayCommand(OpenUrl));
      
        protected Task OpenUrl(CancellationToken token = default)
        {
            // Blocks repeat taps while a browser launch is pending; the continuation resets the
            // flag whether OpenAsync completes, faults or is cancelled.
            if (_isClicked)
            {
                return Task.CompletedTask;
            }

            if (string.IsNullOrWhiteSpace(Value))
            {
                return FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileInvalidURLMessage, LLR.Instance.Cancel);
            }

            _isClicked = true;
            var url = Value.StartsWith("http") ? Value : "https://" + Value;
            return Xamarin.Essentials.Browser.OpenAsync(url).ContinueWith(t => _isClicked = false);
        }
    }
}
