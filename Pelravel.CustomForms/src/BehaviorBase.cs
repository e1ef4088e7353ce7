using System;
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
	/// <summary>
	/// Contains common methods for behaviors.
	/// </summary>
	/// <typeparam name="T">Type of the control to modify.</typeparam>
	public class BehaviorBase<T> : Behavior<T> where T : BindableObject
	{
		public T AssociatedObject { get; private set; }

		/// <summary>
		/// Attach the behavior to the control, modifying as appropriate.
		/// </summary>
		/// <param name="bindable">Control.</param>
		protected override void OnAttachedTo(T bindable)
		{
			base.OnAttachedTo(bindable);
			AssociatedObject = bindable;

			// Copy any context already set, because BindingContextChanged only reports later
			// changes.
			if (bindable.BindingContext != null)
			{
				BindingContext = bindable.BindingContext;
			}

			bindable.BindingContextChanged += OnBindingContextChanged;
		}


		/// <summary>
		/// Detach the behavior from the control.
		/// </summary>
		/// <param name="bindable">Control.</param>
		protected override void OnDetachingFrom(T bindable)
		{
			base.OnDetachingFrom(bindable);
			// Unsubscribe before clearing AssociatedObject, so a later context change cannot reach
			// the handler with no control.
			bindable.BindingContextChanged -= OnBindingContextChanged;
			AssociatedObject = null;
		}


		void OnBindingContextChanged(object sender, EventArgs e)
		{
			OnBindingContextChanged();
		}


		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// Keeps the behavior's own context matched to the control's, so bindings on the
			// behavior resolve against the control's data.
			BindingContext = AssociatedObject.BindingContext;
		}
	}
}
