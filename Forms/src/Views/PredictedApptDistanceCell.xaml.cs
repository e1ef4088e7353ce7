/*
 * Draws one timeline row for a travel-distance item: a filled circle with vertical lines whose
 * colors and top-line span are reset from the bound item on each binding change.
 */
using Forms.ViewModels;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PredictedApptDistanceCell : ViewCell
	{
		public PredictedApptDistanceCell()
		{
			InitializeComponent();
			CirclePath.Fill = new RadSolidColorBrush((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]);
			CirclePath.Geometry = Geometries.Circle;
			BottomLine.Geometry = CreateLineGeometry(-0.1, 1.1);
		}

		/// <summary>
		/// Builds a vertical line at x 0.5; ends beyond 0 or 1, such as -0.1 and 1.1, extend it
		/// past the shape's bounds.
		/// </summary>
		private RadPathGeometry CreateLineGeometry(double topConstraint, double bottomConstraint)
		{
			RadLineSegment line = new RadLineSegment(new Point(0.5, bottomConstraint));
			RadPathFigure figure = new RadPathFigure();
			figure.StartPoint = new Point(0.5, topConstraint);
			figure.Segments.Add(line);
			RadPathGeometry geometry = new RadPathGeometry();
			geometry.Figures.Add(figure);
			return geometry;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// Any other context type, or null, leaves the lines unchanged.
			var item = BindingContext as TravelDistance<Common.Models.Generated.Appointment>;
			if (item == null)
			{
				return;
			}
			// Red only for an end point with no next distance; otherwise blue.
			TopLine.Stroke = item.DistanceToNextDestination != null || item.IsEndPoint == false ? new RadSolidColorBrush((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]) : new RadSolidColorBrush((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]);
			BottomLine.Stroke = item.DistanceToNextDestination != null ? new RadSolidColorBrush((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]) : new RadSolidColorBrush((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]);
			// An item that is both start and end hides the top line.
			if (item.IsStartPoint && item.IsEndPoint)
			{
				TopLine.IsVisible = false;
			}
			else if (item.IsStartPoint) // don't have a line on top
			{
				// Runs from the vertical midpoint 0.5 down past the bottom edge.
				TopLine.Geometry = CreateLineGeometry(0.5, 1.1);
			}
			else if (item.IsEndPoint) // don't have a line on bottom
			{
				TopLine.Geometry = CreateLineGeometry(-0.1, 0.5);
			}
			else
			{
				TopLine.Geometry = CreateLineGeometry(-0.1, 1.1);
			}
		}
	}
}
