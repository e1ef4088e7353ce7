/*
 * Provides a color picker made of tappable BoxView swatches inside a layout, with the chosen
 * swatch shown at a different scale. InitalizeColorView attaches one shared tap handler to every
 * child. OnTapped writes the tapped swatch's color into the two-way bindable SelectedColor, which
 * raises SelectedColorChanged, and then rescales the old and new swatches. Configure sets the
 * scale, animation and background, and CleanupTapGestured detaches the handler. Subclasses decide
 * how the selected view is found and how the background is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public abstract class ColorView : ContentView
    {
        /// <summary>
        /// Defaults to black and binds two-way, so a color chosen by tapping flows back to a bound
        /// source.
        /// </summary>
        public static readonly BindableProperty SelectedColorProperty = BindableProperty.Create(
            nameof(SelectedColor),
            typeof(Color),
            typeof(ColorViewPhone),
            Color.Black,
            propertyChanged: SelectedColorPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);


        /// <summary>
        /// A value of -1 means not configured yet, and InitalizeColorView then uses 0.75 for the
        /// first child.
        /// </summary>
        protected double _selectedScale = -1;
        protected bool _animationEnabled = true;
        protected uint _animationLength;


        private static void SelectedColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ColorView;
            var oldColor = (Color)oldValue;
            var newColor = (Color)newValue;

            // Forwards the bindable change as an event carrying both the previous and the new
            // color.
            control.SelectedColorChanged?.Invoke(control, new ColorChangedEventArgs(oldColor, newColor));
        }

        protected abstract void SetupBackgroundColor(string backgroundColorHex);

        public abstract T GetSelectedView<T>() where T : View;


        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event EventHandler<ColorChangedEventArgs> SelectedColorChanged;


        protected void CleanupTapGestured(Layout<View> collectionView)
        {
            var collection = collectionView?.Children;
            if (collection != null)
            {
                foreach (var o in collection)
                {
                    if (o?.GestureRecognizers != null)
                    {
                        foreach (var g in o.GestureRecognizers)
                        {
                            if (g is TapGestureRecognizer tapGestureRecognizer)
                            {
                                tapGestureRecognizer.Tapped -= OnTapped;
                            }
                        }
                    }
                    // Clears every recognizer on the child, not just tap recognizers, after the
                    // tap handlers are unsubscribed.
                    o?.GestureRecognizers?.Clear();
                }
            }
        }

        protected void InitalizeColorView(Layout<View> collectionView)
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnTapped;

            var collection = collectionView?.Children;
            if (collection == null)
                return;

            foreach (var o in collection)
                o.GestureRecognizers.Add(tapGestureRecognizer);

            // Only the first child is pre-scaled, for example to 0.75 when Configure has not run
            // yet.
            var view = collection.FirstOrDefault();

            if (view != null)
                view.Scale = _selectedScale < 0 ? 0.75 : _selectedScale;
        }


        protected async void OnTapped(object sender, EventArgs args)
        {
            if (!(sender is BoxView boxView))
                return;

            SelectedColor = boxView.Color;

            // The lookup runs after SelectedColor is updated, so its result depends on how the
            // subclass finds the selected view.
            var alreadySelectedColorView = GetSelectedView<BoxView>();

            if (_animationEnabled)
            {
                var taskList = new List<Task> { boxView.ScaleTo(_selectedScale, _animationLength) };

                // The old swatch is reset to scale 1 only if it is a different view, so tapping
                // the current swatch keeps it scaled.
                if (alreadySelectedColorView != null)                
                    if (alreadySelectedColorView != boxView)
                        taskList.Add(alreadySelectedColorView?.ScaleTo(1, _animationLength));

                await Task.WhenAll(taskList);
            }
            else
            {
                if (alreadySelectedColorView != null)
                    alreadySelectedColorView.Scale = 1;

                boxView.Scale = _selectedScale;
            }
        }

        public void Configure(bool animationEnabled, double? selectedScale, uint? animationLength, string backgroundColorHex)
        {
            // Missing values fall back to a 0.75 scale and a 150 ms animation.
            _selectedScale = selectedScale ?? 0.75;
            _animationEnabled = animationEnabled;
            _animationLength = animationLength ?? 150;

            var view = GetSelectedView<BoxView>();

            // The scale and background are applied only when a selected view is found.
            if (view != null)
            {
                view.Scale = _selectedScale;
                SetupBackgroundColor(backgroundColorHex);
            }
        }
    }
}
