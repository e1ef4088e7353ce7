/*
 * Builds a list cell with an icon, three text lines and a command button, all filled by bindings
 * to property names on the cell's binding context. The constructor lays the controls out in a
 * three-row, three-column grid and wires the bindings. Whenever the binding context changes, the
 * context menu is rebuilt: it is cleared, then a delete item bound to the context's DeleteCommand
 * is added. Both steps go through one helper that tolerates a missing or failing ContextActions
 * list.
 */
using Common.Helpers;
using Forms.Helpers;
using Pelravel.CustomForms;
using System;
using Xamarin.Forms;

namespace Forms.Views
{
	class LocationReadingQuickEntryCell : CustomPropertyCellBase
	{
		/// <summary>
		/// Registered for this cell type with a default of false. The constructor binds it to the
		/// context's CanDelete property.
		/// </summary>
		public new static readonly BindableProperty CanDeleteProperty = BindableProperty.Create(nameof(CanDelete), typeof(bool), typeof(LocationReadingQuickEntryCell), false);

		public bool CanDelete
		{
			get { return (bool)GetValue(CanDeleteProperty); }
			set { SetValue(CanDeleteProperty, value); }
		}

		protected const int DefaultControlHeight = 15;
		protected const int DefaultControlWidth = 50;
		protected Grid GridLayout;     // defines spacing of objects
		protected Image CellImage;
		protected PelravelButton LocationButton;    // takes a location reading when clicked
		protected Label Title;
		protected Label Subtitle;
		protected Label LineThree;

		//build the component and constructor
		public LocationReadingQuickEntryCell()
		{
			// grid
			GridLayout = new Grid
			{
				InputTransparent = false,
				ColumnSpacing = 5,
				RowSpacing = 2,
				Padding = new Thickness(10, 5, 10, 5),
				RowDefinitions =
				{
					new RowDefinition{Height = new GridLength (1, GridUnitType.Auto)},
					new RowDefinition{Height = new GridLength (1, GridUnitType.Auto)},
					new RowDefinition{Height = new GridLength (1, GridUnitType.Auto)},
				},
				ColumnDefinitions =
				{
					new ColumnDefinition{Width = new GridLength(1, GridUnitType.Auto)},
					new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
					new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Auto)}
				}
			};
			View = GridLayout;

			//setup cell image
			CellImage = new Image
			{
				HeightRequest = 40,
				InputTransparent = DeviceHelper.OnPlatform<bool>(true, true, false),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				IsEnabled = true,
				Aspect = Aspect.AspectFit
			};

			//setup title
			Title = new Label
			{
				InputTransparent = DeviceHelper.OnPlatform<bool>(true, true, false),
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProMidnightGray"],
				LineBreakMode = DeviceHelper.OnPlatform<LineBreakMode>(LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
				FontSize = 16
			};

			//setup subtitle
			Subtitle = new Label
			{
				InputTransparent = DeviceHelper.OnPlatform<bool>(true, true, false),
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProMidnightGray"],
				LineBreakMode = DeviceHelper.OnPlatform<LineBreakMode>(LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
				FontSize = 14
			};

			//setup line three
			LineThree = new Label
			{
				InputTransparent = DeviceHelper.OnPlatform<bool>(true, true, false),
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProMidnightGray"],
				LineBreakMode = DeviceHelper.OnPlatform<LineBreakMode>(LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
				FontSize = 14
			};

			//setup location button
			LocationButton = new PelravelButton
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				InputTransparent = false,
				BackgroundColor = (Color)MobileApp.CurrentApp.Resources["DefaultBackgroundColor"],
				BorderWidth = 1
			};

			//platform specific adjustments
			if (Device.RuntimePlatform == Device.iOS)
				LocationButton.WidthRequest = 55;

			//add objects to the grid layout
			GridLayout.Children.Add(CellImage, 0, 1, 0, 3);
			// Children.Add(view, left, right, top, bottom) uses exclusive right and bottom edges.
			// The image takes column 0 across rows 0–2, and each label takes one row of the
			// star-sized column 1; for example, Subtitle (1, 2, 1, 2) sits in column 1, row 1. The
			// button takes column 2 across all three rows.
			GridLayout.Children.Add(Title, 1, 2, 0, 1);
			GridLayout.Children.Add(Subtitle, 1, 2, 1, 2);
			GridLayout.Children.Add(LineThree, 1, 2, 2, 3);
			GridLayout.Children.Add(LocationButton, 2, 3, 0, 3);

			// setup bindings
			Title.SetBinding(Label.TextProperty, "Title");
			// LineThree gets no color binding, so it always keeps the resource color set in the
			// constructor.
			Title.SetBinding(Label.TextColorProperty, "TitleColor");
			Subtitle.SetBinding(Label.TextProperty, "Subtitle");
			Subtitle.SetBinding(Label.TextColorProperty, "SubtitleColor");
			LocationButton.SetBinding(Button.CommandProperty, "ButtonCommand");
			LocationButton.SetBinding(Button.ImageProperty, "ButtonImage");
			LineThree.SetBinding(Label.TextProperty, "LineThree");
			CellImage.SetBinding(Image.SourceProperty, "Icon");
			this.SetBinding(CanDeleteProperty, "CanDelete");
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// Clearing before adding keeps repeated context changes from stacking duplicate delete
			// items.
			AddContextActions();
		}

		protected void AddContextActions()
		{
			ClearContextActions();
			AddDeleteContextAction();
		}

		private void AddDeleteContextAction()
		{
			// This item is added whether or not CanDelete is true; CanDelete only sets
			// IsDestructive. It is read once here, so a later change to CanDelete leaves the item
			// as it is until the next context change.
			MenuItem deleteContextAction = new MenuItem
			{
				Text = Common.Helpers.LLR.Instance.Delete,
				IsDestructive = CanDelete
			};
			deleteContextAction.SetBinding(MenuItem.CommandProperty, new Binding("DeleteCommand"));
			AddContextAction(deleteContextAction);
		}

		protected void ClearContextActions()
		{
			UpdateContextActions();
		}

		protected void AddContextAction(MenuItem menu)
		{
			UpdateContextActions(menu);
		}

		/// <summary>
		/// A null menu means clear and any other value means add. The null-conditional skips both
		/// when ContextActions is null, and a NullReferenceException raised inside either call is
		/// swallowed rather than thrown out of OnBindingContextChanged.
		/// </summary>
		private void UpdateContextActions(MenuItem menu = null)
		{
			try
			{
				if (menu == null)
				{
					ContextActions?.Clear();
				}
				else
				{
					ContextActions?.Add(menu);
				}
			}
			catch (NullReferenceException)
			{
			}
		}
	}
}
