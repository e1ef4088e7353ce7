/*
 * Extends the AppCompat picker so tapping it opens either a searchable list dialog or a plain
 * AlertDialog. Either way, the chosen position is written back to SelectedIndex. The renderer also
 * draws a stroked border whose colour follows the element's focus and enabled state, and shows an
 * optional right-hand image and a custom text colour. Click and focus handlers are attached when a
 * new element arrives and detached for the old element and on Dispose. At most one standard dialog
 * is kept, in _dialog, and DismissDialog clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Droid;
using Pelravel.CustomForms.Dialogs;
using Pelravel.Common.Visual;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelPicker), typeof(Pelravel.CustomForms.Droid.PelravelPickerRenderer))]
namespace Pelravel.CustomForms.Droid
{
    public class PelravelPickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        /// <summary>
        /// The currently open standard dialog, or null; DisplayStandardDialog and DismissDialog are
        /// the only places that set it.
        /// </summary>
        private AlertDialog _dialog;

        public PelravelPickerRenderer(Context context) : base(context)
        {
        }

        public PelravelPicker CurrentElement => (PelravelPicker)Element;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (CurrentElement != null)
                {
                    CurrentElement.Focused -= OnElementFocusChanged;
                    CurrentElement.Unfocused -= OnElementFocusChanged;
                }

                // Detaches the click handler as well; SetupClickOperation does nothing if the
                // native control is already gone.
                SetupClickOperation(false);
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                SetupClickOperation(false);

                e.OldElement.Focused -= OnElementFocusChanged;
                e.OldElement.Unfocused -= OnElementFocusChanged;

                // Base has already switched Element to the new element, so these calls make the
                // base renderer refresh the title and selected text for the current element.
                OnElementPropertyChanged(this, new PropertyChangedEventArgs(Picker.TitleProperty.PropertyName));
                OnElementPropertyChanged(this, new PropertyChangedEventArgs(Picker.SelectedIndexProperty.PropertyName));
            }

            if (e.NewElement != null)
            {
                SetupClickOperation(true);

                CurrentElement.Focused += OnElementFocusChanged;
                CurrentElement.Unfocused += OnElementFocusChanged;

                // Applies the custom text colour, image and border once, because no
                // property-changed event fires for the initial values.
                SetTextColor();
                SetRightImage();
                SetBorderColor();
            }
        }

        private void OnElementFocusChanged(object sender, FocusEventArgs e)
        {
            SetBorderColor();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                // Mirrors IsEnabled onto the native view and redraws the border, since the
                // disabled colour depends on it.
                Enabled = CurrentElement.IsEnabled;
                SetBorderColor();
            }

            if (e.PropertyName == Picker.TextColorProperty.PropertyName)
            {
                SetTextColor();
            }

            if(e.PropertyName == PelravelPicker.RightImageProperty.PropertyName)
            {
                SetRightImage();
            }
            else if (e.PropertyName == PelravelPicker.BorderColorProperty.PropertyName)
            {
                SetBorderColor();
            }
        }

        private void SetTextColor()
        {
            Control.SetTextColor(CurrentElement.TextColor.ToAndroid());
        }

        private void SetRightImage()
        {
            string rtImage = CurrentElement.RightImage;
            if (!string.IsNullOrEmpty(rtImage))
            {
                using (var drawable = ResourceManager.GetDrawable(Context, rtImage))
                {
                    // Shrinks the image by 20 px in each direction; a 64×64 drawable is drawn at
                    // 44×44, with a 20 px gap from the text.
                    drawable.SetBounds(0, 0, drawable.IntrinsicWidth - 20, drawable.IntrinsicHeight - 20);
                    Control.SetCompoundDrawables(null, null, drawable, null);
                    Control.CompoundDrawablePadding = 20;
                }
            }
            else
            {
                // Clearing all compound drawables and the padding removes any image set earlier.
                Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
                Control.CompoundDrawablePadding = 0;
            }
        }

        private void SetBorderColor()
        {
            // Priority is focused, then disabled, then normal: a control that is both disabled and
            // focused gets FocusedBorderColor.
            var colorToSet = CurrentElement.BorderColor;
            if(!CurrentElement.IsEnabled)
            {
                colorToSet = CurrentElement.DisabledBorderColor;
            }

            if(CurrentElement.IsFocused)
            {
                colorToSet = CurrentElement.FocusedBorderColor;
            }

            using(var sd = new ShapeDrawable(new RectShape()))
            {
                sd.Paint.Color = colorToSet.ToAndroid();
                // The border is a rectangular outline 5 px wide; setting it as the background
                // replaces the control's default underline.
                sd.Paint.StrokeWidth = 5;
                sd.Paint.SetStyle(Paint.Style.Stroke);
                Control.SetBackground(sd);
            }
        }

        private void OnClick(object sender, EventArgs evt)
        {
            // Taps are ignored while the element is disabled or detached.
            if(CurrentElement?.IsEnabled ?? false)
            {
                if(CurrentElement.DisplaySearchDialog)
                {
                    DisplaySearchDialog().ConfigureAwait(false);
                }
                else
                {
                    DisplayStandardDialog();
                }
            }
        }

        private DisplayItem PerformConvertToDisplayItem(object obj, int uniqueIdentifier)
        {
            // A null result from the custom converter, or no converter at all, falls back to the
            // item's ToString with its list position as the identifier.
            var displayItem = CurrentElement.ConvertToDisplayItemFunction?.Invoke(obj);
            if (displayItem == null)
            {
                displayItem = new DisplayItem(uniqueIdentifier, uniqueIdentifier, obj.ToString(), null, false);
            }

            return displayItem;
        }

        private List<DisplayItem> CreateDisplayItems()
        {
            var displayItems = new List<DisplayItem>();
            // ItemsSource takes precedence; Items is used only when ItemsSource is null.
            var objectListToConvert = CurrentElement.ItemsSource == null ? CurrentElement.Items.Cast<object>().ToList() : CurrentElement.ItemsSource.Cast<object>().ToList();
            DisplayItem displayItem = null;
            foreach (var obj in objectListToConvert)
            {
                // IndexOf returns the first equal entry, so items that compare equal receive the
                // same position.
                displayItem = PerformConvertToDisplayItem(obj, objectListToConvert.IndexOf(obj));
                if (displayItem != null)
                {
                    displayItems.Add(displayItem);
                }
            }

            return displayItems;
        }

        private async Task DisplaySearchDialog()
        {
            var displayItems = CreateDisplayItems();

            PelravelSearchListDialog dialog = new PelravelSearchListDialog
            {
                DisplayItemSource = displayItems,
                IsAnimated = CurrentElement.IsAnimated,
                Title = CurrentElement.DialogTitle,
                IsSingleSelect = true,
                IsCancelable = true,
                IsCancelableOnOutsideTouch = false,
                Localization = CurrentElement.Localization
            };
            // Search is on only when enabled, a minimum is set, and the item count strictly
            // exceeds it: with a minimum of 10, 10 items stay unsearchable and 11 become
            // searchable.
            dialog.IsSearchEnabled = CurrentElement.IsDialogSearchEnabled && CurrentElement.MinItemsBeforeDialogSearchEnabled != null && CurrentElement.MinItemsBeforeDialogSearchEnabled.Value < dialog.DisplayItemSource.Count;

            await dialog.Show(HandleSelectedItems, CurrentElement.DisplaySearchFromMainUI);
        }

        private void HandleSelectedItems(IList<DisplayItem> selectedItems)
        {
            // Only the first selected item counts; a null or empty selection leaves SelectedIndex
            // unchanged.
            var selectedIndex = selectedItems?.FirstOrDefault()?.IndexInLinkedSource;
            if (selectedIndex != null)
            {
                ((IElementController)CurrentElement).SetValueFromRenderer(Picker.SelectedIndexProperty, selectedIndex);
            }
        }

        private void DisplayStandardDialog()
        {
            var model = CurrentElement;
            // Closes any dialog still open so that only one is tracked at a time.
            if (_dialog != null)
            {
                DismissDialog(null, EventArgs.Empty);
            }

            using (var builder = new AlertDialog.Builder(Context))
            {
                builder.SetTitle(model.Title ?? "");
                string[] items = model.Items.ToArray();
                // The tapped row's position e.Which maps straight to SelectedIndex, because the
                // rows come from Items in the same order.
                builder.SetItems(items, new EventHandler<DialogClickEventArgs>((s, e) => { ((IElementController)model).SetValueFromRenderer(Picker.SelectedIndexProperty, e.Which); }));

                // The Cancel button and the DismissEvent both route to DismissDialog, which marks
                // the element unfocused again after the earlier focus set.
                builder.SetNegativeButton(Android.Resource.String.Cancel, DismissDialog);

                ((IElementController)CurrentElement).SetValueFromRenderer(VisualElement.IsFocusedProperty, true);
                _dialog = builder.Create();
            }

            _dialog.SetCancelable(true);
            _dialog.SetCanceledOnTouchOutside(true);
            // Covers back-button and outside-touch dismissal as well as item taps, so the focus
            // state and the _dialog field are always reset.
            _dialog.DismissEvent += DismissDialog;
            _dialog.Show();
        }

        private void DismissDialog(object sender, EventArgs e)
        {
            // Makes repeated calls harmless; after Cancel the DismissEvent may arrive again and
            // finds the field already null.
            if (_dialog == null)
            {
                return;
            }
                
            ((IElementController)CurrentElement).SetValueFromRenderer(VisualElement.IsFocusedProperty, false);

            _dialog.DismissEvent -= DismissDialog;
            _dialog.Dispose();
            _dialog = null;
        }

        private void SetupClickOperation(bool shouldAttachEvent)
        {
            // Without a native control there is nothing to attach to, so the call is skipped.
            if(Control == null)
            {
                return;
            }

            if (shouldAttachEvent)
            {
                Control.Click += OnClick;
            }
            else
            {
                Control.Click -= OnClick;
            }
        }
    }
}
