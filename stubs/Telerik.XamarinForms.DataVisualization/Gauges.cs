// Stand-in for the unserved Telerik UI for Xamarin gauges (Telerik.XamarinForms.DataVisualization): a
// plain Xamarin.Forms view holding its axis and coloured ranges. No renderer draws it.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataVisualization.Gauges
{
    public class RadHorizontalGauge : View
    {
        public static readonly BindableProperty RangesProperty = BindableProperty.Create(nameof(Ranges),
            typeof(GaugeRangesDefinition), typeof(RadHorizontalGauge));

        public GaugeLinearAxis Axis { get; set; }

        public GaugeRangesDefinition Ranges
        {
            get => (GaugeRangesDefinition)GetValue(RangesProperty);
            set => SetValue(RangesProperty, value);
        }
    }

    public class GaugeLinearAxis : BindableObject
    {
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum),
            typeof(double), typeof(GaugeLinearAxis), 0d);

        public double Minimum { get; set; }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double Step { get; set; }
    }

    [ContentProperty(nameof(Ranges))]
    public class GaugeRangesDefinition
    {
        public ObservableCollection<GaugeRange> Ranges { get; } = new ObservableCollection<GaugeRange>();
    }

    /// <summary>The stretch of the axis from From to To, shown in Color.</summary>
    public class GaugeRange : BindableObject
    {
        public static readonly BindableProperty ToProperty = BindableProperty.Create(nameof(To),
            typeof(double), typeof(GaugeRange), 0d);

        public Color Color { get; set; }

        public double From { get; set; }

        public double To
        {
            get => (double)GetValue(ToProperty);
            set => SetValue(ToProperty, value);
        }
    }
}
