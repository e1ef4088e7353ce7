/*
 * Builds the header row for a status group in a list: a grid with a 10-unit colored strip, a
 * wrapping title and a right-aligned row of icons. The view tree and every image are created once
 * in the constructor and reused, so each change of binding context only sets text, colors and
 * which icons are shown. An appointment status collection gets its status color, flag icons and a
 * view-or-edit button. Any other section view model goes to SetupStandardSection, which sets only
 * the title and strip color, and other contexts leave the cell as it was.
 */
using System.Linq;
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Forms.ViewModels;
using Pelravel.CustomForms;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.Views
{
	public class AppointmentStatusHeaderCell : CustomViewCell
	{
		protected Grid                ViewLayout;
		protected BoxView             RequiredBox;
		protected Label               DisplayName;
		protected StackLayout         LeftIcons;
		protected PelravelImage            SyncImage;
		protected PelravelImage            StartImage;
		protected PelravelImage            StopImage;
		protected PelravelImage            HoldImage;
		protected PelravelImage            HiddenImage;
		protected PelravelButton           LeftButton;

		public AppointmentStatusHeaderCell()
		{
			RequiredBox = new BoxView
				{
					Color = (Color) MobileApp.CurrentApp.Resources["ServiceProRed"],
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 10
				};

			DisplayName = new Label
				{
					Margin = new Thickness(10, 10, 10, 10),
					VerticalTextAlignment = TextAlignment.Start,
					FontSize = 16,
					VerticalOptions = LayoutOptions.StartAndExpand,
					LineBreakMode = LineBreakMode.WordWrap,
				};

			// Holds the flag images and the button; appointment bindings empty and refill it, so
			// its children then depend only on the current context.
			LeftIcons = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 2,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};

			HiddenImage = new PelravelImage
				{
					Source = new FAFontImageSource
						{
							Glyph = FontIconHelper.Instance.EyeSlash,
							Color = (Color) MobileApp.CurrentApp.Resources["DefaultSelectableColor"],
						},
					TintColor = (Color) MobileApp.CurrentApp.Resources["ServiceProBlue"]
				};
			SyncImage = new PelravelImage {Source = ImagesHelper.Instance.SyncTab };
			StartImage = new PelravelImage { Source = ImagesHelper.Instance.Timer, TintColor = (Color) MobileApp.CurrentApp.Resources["ServiceProLightGreen"] };
			StopImage = new PelravelImage{ Source = ImagesHelper.Instance.Timer, TintColor = (Color) MobileApp.CurrentApp.Resources["ServiceProLightRed"] };
			HoldImage = new PelravelImage { Source = ImagesHelper.Instance.Timer, TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProGray"] };
			// Only on UWP are the images given ImagesHelper.StandardAssetsFolder; other platforms
			// keep the default.
			if (Device.RuntimePlatform == "UWP")
			{
				HiddenImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;
				SyncImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;
				StartImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;
				StopImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;
				HoldImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;
			}

			// Starts with the info image; each appointment binding sets its image and command
			// again.
			LeftButton = new PelravelButton { Image = ImagesHelper.Instance.InfoMenu };

			// Three columns: the fixed 10-unit strip, the title taking all remaining width, and
			// the icons sized to their content. The three group header styles are copied into the
			// grid's own resources, which an empty status group later clears.
			ViewLayout = new Grid
			{
				BackgroundColor = (Color) MobileApp.CurrentApp.Resources["DefaultBarBackgroundColor"],
				RowSpacing = 0,
				Padding = new Thickness(0,0,DeviceHelper.OnPlatform(0,0,5),0),
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = 10},
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto)},
				},
				Children = {
					{ RequiredBox, 0, 0},
					{ DisplayName, 1, 0 },
					{ LeftIcons, 2,0}
				},
				Resources = new ResourceDictionary
				{
					MobileApp.CurrentApp.Resources["GroupHeaderStyle"] as Style,
					MobileApp.CurrentApp.Resources["GroupHeaderPelravelButtonStyle"] as Style,
					MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"] as Style
				}
			};
			
			View = ViewLayout;
		}

		/// <summary>
		/// Fallback for sections that are not appointment status collections. It passes the
		/// transparent hex to GetColor where a status collection passes its StatusColor, with blue
		/// as the second value in both cases.
		/// </summary>
		private void SetupStandardSection(object bindingContext)
		{
			var statusCell = (bindingContext as SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>);
			if (statusCell == null)
				return;

			DisplayName.Text = statusCell.Title;
			RequiredBox.Color = GetColor(((Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"]).ToHex(), ((Color) MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex());
		}
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Any other context, including null, goes to the standard section path and returns
			// before the icon row is touched.
			var statusCell = (BindingContext as AppointmentStatusCellCollectionViewModel);
			if (statusCell == null)
			{
				SetupStandardSection(BindingContext);
				return;
			}
				

			DisplayName.Text = statusCell.Title;
			RequiredBox.Color = GetColor(statusCell.StatusColor, ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex());
			// A status group with no items loses the header look: it gets the default background
			// and its header styles are removed. On UWP the title also gets the default text
			// color.
			if (!((CollectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>)statusCell).Items.Any())
			{
				if (Device.RuntimePlatform == "UWP")
				{
					DisplayName.TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultTextColor"];
				}

				ViewLayout.BackgroundColor = (Color)MobileApp.CurrentApp.Resources["DefaultBackgroundColor"];
				ViewLayout.Resources.Clear();
			}

			// Icons from a previous binding context are removed before the icons are added again.
			// Icon order is fixed: hidden, sync, start, stop, hold, then the button.
			LeftIcons.Children.Clear();
			if (!statusCell.ShowOnMobile)
			{
				LeftIcons.Children.Add(HiddenImage);
			}
			if (statusCell.TriggersSync)
			{
				LeftIcons.Children.Add(SyncImage);
			}
			if (statusCell.StartsPunchClock)
			{
				LeftIcons.Children.Add(StartImage);
			}

			if (statusCell.StopsPunchClock)
			{
				LeftIcons.Children.Add(StopImage);
			}

			if (statusCell.HoldsPunchClock)
			{
				LeftIcons.Children.Add(HoldImage);
			}

			// The 30 by 30 size on UWP is applied before LeftButton is appended, so the button
			// itself is not resized.
			if (Device.RuntimePlatform == "UWP" && LeftIcons.Children.Any())
			{
				foreach (View icon in LeftIcons.Children)
				{
					icon.WidthRequest = 30;
					icon.HeightRequest = 30;
				}
			}

			// Editable statuses show the settings image, others the info image.
			if (statusCell.CanEdit)
			{
				LeftButton.Image = ImagesHelper.Instance.SettingTab;
			}
			else
			{
				LeftButton.Image = ImagesHelper.Instance.InfoMenu;
			}
			// The button is always added last, whatever flags are set.
			LeftButton.Command = statusCell.ViewOrEditCommand;
			LeftIcons.Children.Add(LeftButton);
		}
	}
}
