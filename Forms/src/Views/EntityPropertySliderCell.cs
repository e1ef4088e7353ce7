/*
 * Shows a slider bound to the view model's "Value" and writes its whole-number value into the
 * DisplayName label through a format string taken from the view model's title. The slider binding
 * and the ValueChanged handler are attached in OnAppearing and removed in OnDisappearing.
 * OnBindingContextChanged sets the range and the format, then refreshes the label once.
 */
using Xamarin.Forms;
using ViewModels;

namespace Forms.Views
{
    public class EntityPropertySliderCell : CustomPropertyCellBase
    {
        protected Slider SliderItem;
        /// <summary>
        /// Format used by OnSliderValueChanged; "{0}" shows only the number.
        /// </summary>
        string _titleFormatString = "{0}";
        
        public EntityPropertySliderCell()
        {
            // The label's text is set only by OnSliderValueChanged, so its inherited binding is
            // dropped.
            DisplayName.RemoveBinding(Label.TextProperty);                                     

            SliderItem = new Slider();
            AddChild(SliderItem);
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SliderItem.SetBinding(Slider.ValueProperty, "Value");
            SliderItem.ValueChanged += OnSliderValueChanged;
        }

        protected override void OnDisappearing()
        {
            SliderItem.RemoveBinding(Slider.ValueProperty);
            SliderItem.ValueChanged -= OnSliderValueChanged;
	        base.OnDisappearing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!(BindingContext is EntitySliderCellViewModel bindingContext))
            {
                return;
            }

            // Maximum must stay above Minimum when it is set. For a current range 50..100 and a
            // new one 0..20, Minimum drops to 0 first so Maximum can become 20.
            if (bindingContext.MaxValue <= SliderItem.Minimum)
            {
                SliderItem.Minimum = bindingContext.MinValue;
            }
            SliderItem.Maximum = bindingContext.MaxValue;
            // Set again after Maximum for the opposite case: from 0..10 to 20..30, Maximum becomes
            // 30 first and only then Minimum 20.
            SliderItem.Minimum = bindingContext.MinValue;

            // A null or empty title gives the format "{0}", which shows just the number.
            _titleFormatString = string.IsNullOrEmpty(bindingContext.Title) ? "{0}" : bindingContext.Title;
           
            // Fills the label from the view model's value (0 if absent) without waiting for the
            // slider to raise ValueChanged; the handler ignores the sender.
            OnSliderValueChanged(null, new ValueChangedEventArgs(0, bindingContext.GetValueOrDefault<double>(0)));
        }

        void OnSliderValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The cast truncates, so 7.8 shows as 7.
            DisplayName.Text = string.Format(_titleFormatString, (int)e.NewValue);
        }
    }
}
