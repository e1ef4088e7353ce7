/*
 * Extends the list page with a row for stepping through appointments: previous and next buttons
 * around a picker, each bound by property name to the binding context. The buttons run the
 * context's left and right commands, and the picker's selection is tied to
 * CurrentAppointmentIndex. Clicking the picker opens a modal searchable list built on the same
 * picker instead of the default picker UI.
 */
using System;
using Common.Helpers;
using Forms.Helpers;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.PlatformConfiguration;
using Picker = Xamarin.Forms.Picker;

namespace Forms.Views
{
	public class OrderPage : EntityListPage
	{
		protected Grid AppointmentSwitcherLayout;
		protected Button LeftButton;
		protected PelravelPicker AppointmentPicker;
		protected Button RightButton;

		public OrderPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
		{
			AppointmentSwitcherLayout = new Grid
			{
				StyleId = "SecondItemRD",
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand, 
				Padding = new Thickness(2),
				ColumnSpacing = 2
			};
			AppointmentSwitcherLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			// Auto, star, auto: the buttons keep their 50-wide request and the picker fills the
			// width between them.
			AppointmentSwitcherLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
			AppointmentSwitcherLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			AppointmentSwitcherLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

			LeftButton = new Button
			{
				Text = "<",
				WidthRequest = 50,
				HeightRequest = 50,
				BorderWidth = 1,
				BorderRadius = 5,
				FontSize = 20,
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Start
			};
						
			AppointmentPicker = new PelravelPicker("Name")
			{
				VerticalOptions = LayoutOptions.Fill,
				RightImage = ImagesHelper.Instance.DownArrow,
				Title = LLR.Instance.Appointments,
				ConvertToDisplayItemFunction = DisplayStringHelper.Instance.Convert,
				MinItemsBeforeDialogSearchEnabled = 15,
				ItemDisplayBinding = new Binding("Name"),
				Picker_OnClicked = ShowPickerList,
			};

			RightButton = new Button
			{
				Text = ">",
				WidthRequest = 50,
				HeightRequest = 50,
				BorderWidth = 1,
				BorderRadius = 5,
				FontSize = 20,
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.End
			};

			AppointmentSwitcherLayout.Children.Add(LeftButton, 0, 0);
			AppointmentSwitcherLayout.Children.Add(AppointmentPicker, 1, 0);
			AppointmentSwitcherLayout.Children.Add(RightButton, 2, 0);

			// AppointmentPickerEnabled both hides the whole row here and, below, disables the
			// picker.
			AppointmentSwitcherLayout.SetBinding(Grid.IsVisibleProperty, "AppointmentPickerEnabled");

			LeftButton.SetBinding(Button.CommandProperty, "AppointmentLeftCommand");
			// The enabled state comes from AppointmentLeftVisible, so a disabled button stays on
			// screen with its bound text color.
			LeftButton.SetBinding(Button.IsEnabledProperty, "AppointmentLeftVisible");
            LeftButton.SetBinding(Button.TextColorProperty, "AppointmentLeftColor");

            AppointmentPicker.SetBinding(Picker.ItemsSourceProperty, "Appointments");
			AppointmentPicker.SetBinding(Picker.SelectedIndexProperty, "CurrentAppointmentIndex");
			AppointmentPicker.SetBinding(Picker.IsEnabledProperty, "AppointmentPickerEnabled");
            AppointmentPicker.SetBinding(Picker.TextColorProperty, "AppointmentPickerTextColor"); 


			// On iOS the selected index is committed only when the picker is dismissed, not on
			// every wheel change, so CurrentAppointmentIndex changes once per choice.
			AppointmentPicker.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);
			
			RightButton.SetBinding(Button.CommandProperty, "AppointmentRightCommand");
			RightButton.SetBinding(Button.IsEnabledProperty, "AppointmentRightVisible");
            RightButton.SetBinding(Button.TextColorProperty, "AppointmentRightColor"); ;

            this.SetBinding(ShowCancelProperty, "ShowCancel");

			// Placed in row 1, column 0 of the base page's content grid.
			ContentLayout.Children.Add(AppointmentSwitcherLayout, 0, 1);
		}

		/// <summary>
		/// Runs as the picker's Picker_OnClicked handler, which is why it is async void; the modal
		/// page receives the picker itself.
		/// </summary>
		public async void ShowPickerList(object sender, EventArgs e)
		{
			await FormsNavigator.Instance.PushModalAsync(new SearchablePickerListViewPage(AppointmentPicker, true));
		}
	}
}
