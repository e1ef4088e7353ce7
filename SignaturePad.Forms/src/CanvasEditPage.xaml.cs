/*
 * Hosts a drawing canvas, optionally over a background image, and returns the drawing to a caller
 * as an image stream. The caller gets a pending task from GetStream and shows the page. Save
 * completes the task with the rendered stream or with the error the rendering threw, and leaving
 * the page first cancels it. ConfigurePage decides whether a color picker and a stroke-width
 * slider exist, and the Settings toolbar item fades those panels in and out, tracked by
 * _collapsed. The finalizer unhooks the handlers on the main thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SignaturePad.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CanvasEditPage : ContentPage
    {
        private bool _collapsed;
        private string _imageSource;
        private TaskCompletionSource<Stream> _tcs;
        private bool _shouldCrop;
        private ColorView CurrentColorView;
        private SignatureImageFormat _imageFormat;

        /// <summary>
        /// The parameterless form renders without cropping, has no background image and uses Jpeg,
        /// then enables both the color picker and the width slider over a fixed background color.
        /// </summary>
        public CanvasEditPage()
            : this(false, null, SignatureImageFormat.Jpeg)
        {
            ConfigurePage(true, true, "#FFFFFFFF");
        }

        private bool _animationEnabled = true;
        private uint _animationLength = 350;
        /// <summary>
        /// This constructor does not call ConfigurePage, so no color view exists and the slider
        /// keeps the visibility its markup gives it until ConfigurePage runs.
        /// </summary>
        public CanvasEditPage(bool shouldCrop, string image, SignatureImageFormat format)
        {
            InitializeComponent();

            if (!string.IsNullOrWhiteSpace(image))
            {
                _imageSource = image;
                // SetBackground reads _imageSource, so the field has to be assigned before this
                // call.
                SetBackground();
            }

            _shouldCrop = shouldCrop;
            // Starting collapsed means the first Settings click shows the panels.
            _collapsed = true;
            _imageFormat = format;

            // On iOS, Clear and Settings sit in the primary toolbar; elsewhere they go to the
            // secondary toolbar.
            switch (Device.RuntimePlatform) {
                case Device.iOS:
                    Clear.Order = ToolbarItemOrder.Primary;
                    Settings.Order = ToolbarItemOrder.Primary;
                    break;
                default:
                    Clear.Order = ToolbarItemOrder.Secondary;
                    Settings.Order = ToolbarItemOrder.Secondary;
                    break;
            }
        }

        // Ensure Events / Pointers Removed
        ~CanvasEditPage() {
            // The finalizer does not run on the UI thread, so the unsubscriptions and the canvas
            // clear are posted to the main thread, each guarded against a null element.
            Device.BeginInvokeOnMainThread(() => {
            if (CurrentColorView != null)
            {
                CurrentColorView.SelectedColorChanged -= ColorView_OnSelectedColorChanged;
            }

            if (StrokeSlider != null) {
                StrokeSlider.ValueChanged -= StrokeSlider_OnValueChanged;
            }

            if (Save != null)
            {
                    Save.Clicked -= SaveButton_OnClicked;
            }

            if (Clear != null)
            {
                Clear.Clicked -= ClearButton_OnClicked;
            }

            if (Settings != null)
            {
                Settings.Clicked -= DetailButton_OnClicked;
            }

            // Called with the default false, so the Canvas reference is kept.
            ClearCanvas();
            });
        }

        /// <summary>
        /// Picks the phone or tablet variant from the device idiom, starts it hidden and places it
        /// in the grid's first column and row.
        /// </summary>
        private void SetColorView()
        {
            if (Device.Idiom == TargetIdiom.Phone) {
                CurrentColorView = new ColorViewPhone();
            }
            else {
                CurrentColorView = new ColorViewTablet();
            }

            CurrentColorView.Padding = new Thickness(10);
            CurrentColorView.SelectedColorChanged += ColorView_OnSelectedColorChanged;
            ToggleVisibility(CurrentColorView, false);
            GridView.Children.Add(CurrentColorView, 0, 0);
        }

        void SetBackground()
        {
            if (_imageSource != null) {
                Canvas.BackgroundImage = _imageSource;
            }
        }

        private void ToggleVisibility(VisualElement vElement, bool isVisible)
        {
            if (vElement != null)
            {
                vElement.IsVisible = isVisible;
                vElement.Opacity = isVisible ? 1 : 0;
            }
        }

        /// <summary>
        /// A hidden element is made visible before the fade so that a fade-in can be seen. An
        /// element being hidden keeps IsVisible true and only fades to 0, so it stays in the
        /// layout. InputTransparent then stops it from taking touches while it is transparent.
        /// </summary>
        private async Task ToggleVisibilityAsync(VisualElement vElement, bool isVisible, bool shouldAnimate)
        {
            if (vElement != null)
            {
                var isElementCurrentlyVisible = vElement.IsVisible;
                var elementValue = isVisible ? 1 : 0;

                if (!isElementCurrentlyVisible)
                {
                    vElement.IsVisible = isVisible;
                }

                if (shouldAnimate)
                {
                    await vElement.FadeTo(elementValue, _animationLength);
                }
                else
                {
                    vElement.Opacity = elementValue;
                }

                if (!isElementCurrentlyVisible)
                {
                    vElement.IsVisible = isVisible;
                }

                vElement.InputTransparent = !isVisible;
            }
        }

        /// <summary>
        /// Each call replaces _tcs, and Save only reports to whichever source is current; until
        /// this is called, Save does nothing.
        /// </summary>
        public Task<Stream> GetStream()
        {
            _tcs = new TaskCompletionSource<Stream>();
            return _tcs.Task;
        }

        protected override void OnDisappearing()
        {
            // Only a still-pending task is cancelled, so a result already set by Save survives the
            // page closing.
            if (_tcs?.Task != null && !_tcs.Task.IsCompleted && !_tcs.Task.IsCanceled && !_tcs.Task.IsFaulted)
            {
                // If we cancel during the operation (back button is pressed)
                // the Task.IsCompleted is never set and a degree of feedback is required
                _tcs.TrySetCanceled();
            }

            base.OnDisappearing();
        }

        private void ColorView_OnSelectedColorChanged(object sender, ColorChangedEventArgs e) {
            Canvas.StrokeColor = e.NewColor;
        }

        private void StrokeSlider_OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Values outside the slider's own bounds are ignored; accepted values are narrowed
            // from double to float for the canvas.
            if (Canvas != null && StrokeSlider != null && e != null &&
                e.NewValue <= StrokeSlider.Maximum && e.NewValue >= StrokeSlider.Minimum) {
                 Canvas.StrokeWidth = Convert.ToSingle(e.NewValue);
            }
        }

        private void DetailButton_OnClicked(object sender, EventArgs e)
        {
            // Flipping _collapsed gives the target state: collapsed false means show. For example,
            // the first click turns true into false, so every panel fades in.
            _collapsed = !_collapsed;
            var state = _collapsed ? false : true;

            var animationTasks = new List<Task>()
            {
                ToggleVisibilityAsync(CurrentColorView, state, _animationEnabled),
                ToggleVisibilityAsync(StrokeSliderLabel, state, _animationEnabled),
                ToggleVisibilityAsync(StrokeSlider, state, _animationEnabled),
            };

            // The combined task is not awaited, so the three fades run at the same time and the
            // handler returns at once. A null color view is simply skipped by
            // ToggleVisibilityAsync.
            Task.WhenAll(animationTasks);
        }

        /// <summary>
        /// Rendering errors are caught and stored in the caller's task rather than escaping this
        /// async void handler. TrySetResult ignores a second click once the task has completed, so
        /// the first save wins.
        /// </summary>
        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {
            if (_tcs != null)
            {
                try {
                    var stream = await Canvas.GetImageStreamAsync(_imageFormat, Color.Accent, _shouldCrop, true);
                    _tcs.TrySetResult(stream);
                }
                catch (Exception ex) {
                    _tcs.TrySetException(ex);
                }
            }
        }

        private void ClearButton_OnClicked(object sender, EventArgs e)
        {
            ClearCanvas();
        }

        /// <summary>
        /// Sets the Toolbar Icons, Save, Settings and Clear. The inputted icons are treated as file paths. Platform
        /// specific icon loading is required for full cross-platform effects.
        /// </summary>
        /// <param name="saveIcon">a file path to an icon for the "Save" button</param>
        /// <param name="settingIcon">a file path to an icon for the "Settings" button</param>
        /// <param name="clearIcon">a file path to an icon for the "Clear" button</param>
        public void SetToolbarIcons(string saveIcon, string settingIcon, string clearIcon)
        {
            // A null or whitespace argument leaves that item's current icon unchanged, so callers
            // can override just one of them.
            if (!string.IsNullOrWhiteSpace(saveIcon))
            {
                Save.Icon = saveIcon;
            }
            if (!string.IsNullOrWhiteSpace(settingIcon))
            {
                Settings.Icon = settingIcon;
            }
            if (!string.IsNullOrWhiteSpace(clearIcon))
            {
                Clear.Icon = clearIcon;
            }
        }

        /// <summary>
        /// Sets the text shown for the Save, Settings and Clear buttons
        /// </summary>
        public void SetToolbarText(string saveText, string settingText, string clearText)
        {
            // As with the icons, blank arguments keep the existing text.
            if (!string.IsNullOrWhiteSpace(saveText))
            {
                Save.Text = saveText;
            }
            if (!string.IsNullOrWhiteSpace(settingText))
            {
                Settings.Text = settingText;
            }
            if (!string.IsNullOrWhiteSpace(clearText))
            {
                Clear.Text = clearText;
            }
        }

        public void ConfigurePage(bool shouldAllowColorSelection, bool shouldAllowStrokeWidthChange, string backgroundColorHex)
        {
            // This shorter overload turns animations on, uses the default length and keeps the
            // current image format.
            ConfigurePage(shouldAllowColorSelection, shouldAllowStrokeWidthChange, backgroundColorHex, true, null, _imageFormat);
        }

        public void ConfigurePage(bool shouldAllowColorSelection, bool shouldAllowStrokeWidthChange, string backgroundColorHex, bool animationEnabled, uint? animationLength, SignatureImageFormat format)
        {
            _animationEnabled = animationEnabled;
            _imageFormat = format;
            // A null length falls back to 350 ms, the same as the field's starting value.
            _animationLength = animationLength ?? 350;

            if (shouldAllowColorSelection)
            {
                SetColorView();
            }

            // Without width changes, the slider and its label leave the grid and the stroke is
            // fixed at 2. Otherwise they start hidden until Settings is pressed.
            if (!shouldAllowStrokeWidthChange)
            {
                GridView.Children.Remove(StrokeSliderLabel);
                GridView.Children.Remove(StrokeSlider);
                Canvas.StrokeWidth = 2;
            } else {
                ToggleVisibility(StrokeSliderLabel, false);
                ToggleVisibility(StrokeSlider, false);
            }

            // With neither option enabled, Settings has nothing to reveal and is removed.
            // Otherwise every grid child except the canvas gets the background color. This
            // includes the color view, because SetColorView ran earlier in this method.
            if (!shouldAllowColorSelection && !shouldAllowStrokeWidthChange) {
                ToolbarItems.Remove(Settings);
            }
            else {
                var backgroundViews = GridView.Children.Where(x => x.GetType() != typeof(CanvasView));
                foreach (var view in backgroundViews) {
                    view.BackgroundColor = Color.FromHex(backgroundColorHex);
                }
            }
        }

        public void ConfigureColorView(bool animationEnabled, double? selectedScale, uint? animationLength, string backgroundColorHex)
        {
            // This does nothing to a color view when color selection was never enabled.
            CurrentColorView?.Configure(animationEnabled, selectedScale, animationLength, backgroundColorHex);
            if (!string.IsNullOrEmpty(backgroundColorHex)) {
                var color = Color.FromHex(backgroundColorHex);
                // Each channel is inverted so that the label contrasts with the background. For
                // example, a channel of 0.2 on a 0 to 1 scale becomes 0.8.
                StrokeSliderLabel.TextColor = Color.FromRgb(1 - color.R, 1 - color.G, 1 - color.B);
            }
        }

        /// <summary>
        /// Updates the GUI to clear all artifacts in the canvas. This method is also
        /// a destructor helper.
        /// </summary>
        /// <param name="shouldDispose">
        /// . This option is available for cleanup in the <see cref="T:SignaturePad.Forms.CanvasEditPage"/>
        /// object.
        /// </param>
        public void ClearCanvas(bool shouldDispose = false)
        {
            // Passing true drops the Canvas reference after clearing it, and later calls then skip
            // the clear.
            if (Canvas != null)
            {
                Canvas.Clear();
                if (shouldDispose) {
                    Canvas = null;
                }
            }
        }
    }
}
