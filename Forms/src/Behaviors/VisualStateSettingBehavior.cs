using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Behaviors
{
    /// <summary>
    /// How the view moves when <see cref="VisualStateSettingBehavior.CurrentState"/> changes.
    /// </summary>
    public enum VisualStateAnimationStyle
    {
        None,

        /// <summary>
        /// The view slides out to the left, takes the new state and slides back in from the right.
        /// </summary>
        SlideOut
    }

    /// <summary>
    /// Puts the view it is attached to in the visual state named by <see cref="CurrentState"/>, which
    /// XAML binds to the view model's state name; the view's VisualStateGroups then swap its
    /// template. The behavior takes the view's binding context, so the binding resolves there.
    /// </summary>
    public class VisualStateSettingBehavior : BehaviorBase<VisualElement>
    {
        public static readonly BindableProperty CurrentStateProperty = BindableProperty.Create(
            nameof(CurrentState), typeof(string), typeof(VisualStateSettingBehavior), null,
            propertyChanged: OnCurrentStateChanged);

        public static readonly BindableProperty AnimationStyleProperty = BindableProperty.Create(
            nameof(AnimationStyle), typeof(VisualStateAnimationStyle), typeof(VisualStateSettingBehavior),
            VisualStateAnimationStyle.None);

        public static readonly BindableProperty AnimationTapDurationProperty = BindableProperty.Create(
            nameof(AnimationTapDuration), typeof(int), typeof(VisualStateSettingBehavior), 150);

        /// <summary>
        /// The name of the visual state the view shows.
        /// </summary>
        public string CurrentState
        {
            get => (string)GetValue(CurrentStateProperty);
            set => SetValue(CurrentStateProperty, value);
        }

        public VisualStateAnimationStyle AnimationStyle
        {
            get => (VisualStateAnimationStyle)GetValue(AnimationStyleProperty);
            set => SetValue(AnimationStyleProperty, value);
        }

        /// <summary>
        /// Milliseconds each half of an animated change takes.
        /// </summary>
        public int AnimationTapDuration
        {
            get => (int)GetValue(AnimationTapDurationProperty);
            set => SetValue(AnimationTapDurationProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            if (!string.IsNullOrEmpty(CurrentState))
            {
                VisualStateManager.GoToState(bindable, CurrentState);
            }
        }

        static void OnCurrentStateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((VisualStateSettingBehavior)bindable).GoToState((string)oldValue, (string)newValue);
        }

        async void GoToState(string oldState, string newState)
        {
            var view = AssociatedObject;
            if (view == null || string.IsNullOrEmpty(newState))
            {
                return;
            }

            // Only a view that is laid out and already showed a state has something to slide.
            if (AnimationStyle == VisualStateAnimationStyle.SlideOut && view.Width > 0 && !string.IsNullOrEmpty(oldState))
            {
                uint duration = (uint)AnimationTapDuration;
                await view.TranslateTo(-view.Width, 0, duration, Easing.CubicIn);
                VisualStateManager.GoToState(view, newState);
                view.TranslationX = view.Width;
                await view.TranslateTo(0, 0, duration, Easing.CubicOut);
            }
            else
            {
                VisualStateManager.GoToState(view, newState);
            }
        }
    }
}
