/*
 * Keeps Index and SelectedIndex in step. Setting Index sets SelectedIndex through the
 * property-changed callback, and a change of SelectedIndex is copied back into Index, so a two-way
 * binding also sees picks made in the control.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Picker whose selection is also carried by Index, which binds two-way and follows
    /// SelectedIndex both ways.
    /// </summary>
    public class PelravelBindablePicker : PelravelPicker
    {
        public static readonly BindableProperty IndexProperty =
            BindableProperty.Create(nameof(Index), typeof(int), typeof(PelravelBindablePicker), -1, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((Picker)bindable).SelectedIndex = (int)newValue);

        public int Index
        {
            get => (int)GetValue(IndexProperty);
            set => SetValue(IndexProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Copying back an equal value raises no further change, so Index and SelectedIndex do
            // not keep updating each other.
            if (propertyName == SelectedIndexProperty.PropertyName)
            {
                Index = SelectedIndex;
            }
        }
    }
}
