// Stand-in for Xamarin.Forms.Maps, which is not served: a plain Xamarin.Forms view holding the region,
// map type and user-location flag the app sets. No native map draws it.
namespace Xamarin.Forms.Maps
{
    public enum MapType { Street, Satellite, Hybrid }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    /// <summary>The region around Center that spans the given degrees of latitude and longitude.</summary>
    public class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }
    }

    public class Pin : Element
    {
        public Position Position { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }
    }

    public class Map : View
    {
        public static readonly BindableProperty IsShowingUserProperty = BindableProperty.Create(nameof(IsShowingUser),
            typeof(bool), typeof(Map), false);

        public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType),
            typeof(MapType), typeof(Map), MapType.Street);

        public Map()
        {
        }

        public Map(MapSpan region)
        {
            MoveToRegion(region);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        /// <summary>The region the map shows, as last moved to.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}
