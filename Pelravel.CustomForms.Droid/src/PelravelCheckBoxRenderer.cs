/*
 * Renders PelravelCheckBox as an AppCompatCheckBox and keeps the two in step in both directions.
 * Element changes to IsEnabled, IsChecked and the two tint colors are pushed to the control, and
 * taps on the control write IsChecked back to the element. The control is created once in
 * OnElementChanged with its CheckedChange handler attached, and Dispose detaches that handler. The
 * tint is a two-entry color list keyed on enabled state, so TintColor shows while enabled and
 * DisabledTintColor while disabled.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Content.Res;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AColor = Android.Graphics.Color;
using Color = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelCheckBox), typeof(Pelravel.CustomForms.Droid.PelravelCheckBoxRenderer))]
namespace Pelravel.CustomForms.Droid
{
    public class PelravelCheckBoxRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<PelravelCheckBox, AppCompatCheckBox>
    {
        public PelravelCheckBoxRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override AppCompatCheckBox CreateNativeControl()
        {
            return new AppCompatCheckBox(
                Context);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Control != null)
                {
                    Control.CheckedChange -= CheckBoxCheckedChanged;
                }

                _ = Element;
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(
            ElementChangedEventArgs<PelravelCheckBox> e)
        {
            base.OnElementChanged(e);

            // The control is created only while none exists, so attaching another element reuses
            // it and does not add a second handler.
            if (Control == null)
            {
                var radioButton = CreateNativeControl();
                radioButton.CheckedChange += CheckBoxCheckedChanged;
                SetNativeControl(radioButton);
            }

            _ = e.OldElement;

            if (e.NewElement != null)
            {
                // Enabled, checked state and tint are applied in full for each new element, since
                // the control may still show the previous one.
                SetEnabled();

                UpdateChecked();
                UpdateTintColor();
            }
        }

        void SetEnabled()
        {
            if (Control != null)
            {
                Control.Enabled = Element.IsEnabled;
            }
        }

        protected override void OnElementPropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                SetEnabled();
            }

            if (e.PropertyName == PelravelCheckBox.IsCheckedProperty.PropertyName)
            {
                UpdateChecked();
            }

            if (e.PropertyName == PelravelCheckBox.TintColorProperty.PropertyName)
            {
                UpdateTintColor();
            }

            if (e.PropertyName ==
                PelravelCheckBox.DisabledTintColorProperty.PropertyName)
            {
                UpdateTintColor();
            }
        }

        void CheckBoxCheckedChanged(
            object sender,
            CompoundButton.CheckedChangeEventArgs
                checkedChangeEventArgs)
        {
            // Setting Checked from UpdateChecked can also raise this event. The round trip stops
            // there because the value written back already matches the element.
            Element.IsChecked = checkedChangeEventArgs.IsChecked;
        }

        void UpdateChecked()
        {
            Control.Checked = Element.IsChecked;
        }

        void UpdateTintColor()
        {
            // Entry i of the state list is paired with entry i of the color list.
            var colorStateList = new ColorStateList(this.GetStateList(),
                this.GetColorList());

            // ReSharper disable once RedundantCast - because this cast is required.
            if (global::Android.OS.Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.Lollipop)
            {
                Control.SupportButtonTintList = colorStateList;
                Control.SupportButtonTintMode = global::Android.Graphics.PorterDuff.Mode.SrcIn;
            }
            else
            {
                Control.ButtonTintList = colorStateList;
                Control.ButtonTintMode = global::Android.Graphics.PorterDuff.Mode.SrcIn;
            }

            colorStateList.Dispose();
        }

        int[][] GetStateList()
        {
            // The first entry matches enabled states. The negated attribute matches states without
            // it, so the second entry covers disabled. Order matters because the first matching
            // entry wins.
            return new[]
            {
                new[] { global::Android.Resource.Attribute.StateEnabled },
                new[] { -global::Android.Resource.Attribute.StateEnabled },
            };
        }

        int[] GetColorList()
        {
            // Whatever their names, the first color is used while enabled and the second while
            // disabled, whether the box is checked or not.
            var checkedStateColor = this.Element.TintColor.ToAndroid();
            var uncheckedStateColor = this.Element.DisabledTintColor.ToAndroid();

            return new int[] { checkedStateColor, uncheckedStateColor };
        }
    }
}
