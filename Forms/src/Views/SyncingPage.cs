/*
 * Shows sync progress through a status label and a spinner, with dismiss and retry buttons below
 * them. The binding context drives the text, the spinner state, and the buttons' visibility and
 * commands. The back button is routed to the dismiss command instead of leaving the page.
 */
using Pelravel.CustomForms;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Forms.Helpers;
using Common.Helpers;

namespace Forms.Views
{
	public class SyncingPage : BasePage
	{
		private Grid viewLayout;
		private Label syncStatusLabel;
		private ActivityIndicator syncStatusIndicator;
		private Button dismissButton;
		private Button retryButton;

		#region Constructors

		public SyncingPage (ListViewCachingStrategy cachingStrategy)
		{
			syncStatusLabel = new Label 
			{ 
				TextColor = (Color)MobileApp.CurrentApp.Resources ["ServiceProOrange"],
				FontSize = 22,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
			};

			syncStatusLabel.SetBinding(Label.TextProperty, "SyncStatusText");

			syncStatusIndicator = new ActivityIndicator 
			{ 
				Color = (Color)MobileApp.CurrentApp.Resources ["ServiceProOrange"],
				HeightRequest = 100,
				WidthRequest = 100,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
			};

			syncStatusIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsSyncing");

			dismissButton = new Button 
			{ 
				Text = LLR.Instance.Dismiss,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = 20
			};

			dismissButton.SetBinding(Button.CommandProperty, "DismissCommand");
			dismissButton.SetBinding(Button.IsVisibleProperty, "IsDismissVisible");

			retryButton = new Button
			{
				Text = LLR.Instance.Retry,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = 20
			};

			retryButton.SetBinding (Button.IsVisibleProperty, "IsRetryAvailable");
			retryButton.SetBinding (Button.CommandProperty, "RetryCommand");

			// Both buttons fill and expand, so when both are visible they split the row width
			// around the 10-unit gap. When one is hidden, the other takes the whole row.
			var stack = new StackLayout 
			{ 
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 10
			};

			stack.Children.Add (dismissButton);
			stack.Children.Add (retryButton);

			// The two star rows share whatever height is left after the fixed 75-unit button row
			// and the two 10-unit row gaps. For a 615-unit grid, each star row gets (615 − 75 −
			// 20) / 2 = 260. The label sits at the bottom of the first row and the spinner at the
			// top of the second, so the two meet near the middle.
			viewLayout = new Grid 
			{
				IsClippedToBounds = true,
				Padding = new Thickness(10, 0, 10, 0),
				ColumnSpacing = 0,
				RowSpacing = 10,
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition 
					{ 
						Width = GridLength.Star
					},
				},
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition
					{
						Height = GridLength.Star,
					},

					new RowDefinition
					{
						Height = GridLength.Star,
					},

					new RowDefinition
					{
						Height = 75
					}
				},
			};

			viewLayout.Children.Add (syncStatusLabel, 0, 0);
			viewLayout.Children.Add (syncStatusIndicator, 0, 1);
			viewLayout.Children.Add (stack, 0, 2);

			Content = viewLayout;
		}

		#endregion

		#region Overriden Methods

		protected override bool OnBackButtonPressed ()
		{
			// Runs the bound dismiss command directly, even when the dismiss button is hidden.
			// Returning true marks the press as handled, so the page is not popped.
			dismissButton.Command.Execute (null);

			// disable back button
			return true;
		}
		#endregion
	}
}
