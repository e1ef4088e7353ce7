/*
 * Chooses which widget view to show for each item by testing the item's runtime type against six
 * widget view model types. The six templates are static fields, so every selector instance shares
 * the same template objects.
 */
using System;
using ViewModels;
using Xamarin.Forms;
namespace Forms.Views
{
	public class WidgetDataTemplateSelector : DataTemplateSelector
	{
		private static DataTemplate _testWidgetViewCell = new DataTemplate(typeof(TestWidgetXamlViewCell));
		private static DataTemplate _totalAppintmentWidget = new DataTemplate(typeof(AppointmentTotalWidgetView));
		private static DataTemplate _totalTimeWidget = new DataTemplate(typeof(TotalTimeWidgetView));
		private static DataTemplate _currentAppointmentWidget = new DataTemplate(typeof(CurrentAppointmentWidgetView));
		private static DataTemplate _predictedDistanceWidget = new DataTemplate(typeof(PredictedApptDistanceWidgetView));
		private static DataTemplate _totalPartsForTodayWidget = new DataTemplate(typeof(TotalPartsForTodayWidgetView));

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			if (item == null)
			{
				return null;
			}

			// Checks run in order and the first match wins, which matters only if one of these
			// view model types derives from another.
			if (item is ViewModels.TestWidgetViewModel)
			{
				return _testWidgetViewCell;
			}

			if (item is ViewModels.AppointmentTotalWidgetViewModel)
			{
				return _totalAppintmentWidget;
			}

			if (item is ViewModels.TotalTimeWidgetViewModel)
			{
				return _totalTimeWidget;
			}

			if (item is ViewModels.CurrentAppointmentWidgetViewModel)
			{
				return _currentAppointmentWidget;
			}

			if (item is ViewModels.PredictedApptDistanceWidgetViewModel)
			{
				return _predictedDistanceWidget;
			}

			if (item is ViewModels.TotalPartsForTodayWidgetViewModel)
			{
				return _totalPartsForTodayWidget;
			}

			// A non-null item of any other type throws, so each new widget view model needs a
			// branch here.
			throw new NotSupportedException("Unsupported widget type: " + item.GetType().Name);
		}
	}
}
