/*
 * Extends the Xamarin.Forms map with bindable properties for the visible region, the selected pin,
 * collections of pins and polylines, and a zoom level. A new MapRegion value, set from code or
 * through a two-way binding, raises a property change. OnPropertyChanged catches that change, sets
 * ShouldPerformClustering to true and moves the map with MoveToRegion. This class only stores the
 * selected pin, the zoom level and the two collections and does not read them itself.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Forms.Controls
{
    public class CustomMap : Map
    {
        #region Bindable Properties

        /// <summary>
        /// Two-way with a null default, so a value written to this property on the map also flows
        /// back to the bound source.
        /// </summary>
        public static readonly BindableProperty MapRegionProperty = BindableProperty.Create(
            "MapRegion",
            typeof(MapSpan),
            typeof(CustomMap),
            null,
            BindingMode.TwoWay,
            null,
            null,
            null,
            null,
            null);

        public static readonly BindableProperty SelectedPinProperty = BindableProperty.Create(
            "SelectedPin",
            typeof(CustomPin),
            typeof(CustomMap),
            null,
            BindingMode.TwoWay,
            null,
            null,
            null,
            null,
            null);

        /// <summary>
        /// One-way, so the map only receives the collection from its source. Replacing the instance
        /// raises a property change, but this class does not subscribe to changes of the items in
        /// the collection.
        /// </summary>
        public static readonly BindableProperty MapPinsProperty = BindableProperty.Create(
            "MapPins",
            typeof(ObservableCollection<CustomPin>),
            typeof(CustomMap),
            null,
            BindingMode.OneWay);

        public static readonly BindableProperty PolylinesProperty = BindableProperty.Create(
            "Polylines",
            typeof(ObservableCollection<CustomPolyline>),
            typeof(CustomMap),
            null,
            BindingMode.OneWay);

        /// <summary>
        /// Defaults to 0 and binds two-way, like MapRegion and SelectedPin.
        /// </summary>
        public static readonly BindableProperty ZoomLevelProperty = BindableProperty.Create(
            "ZoomLevel",
            typeof(int),
            typeof(CustomMap),
            0,
            BindingMode.TwoWay);

        #endregion

        /// <summary>
        /// A plain CLR property, not a bindable one. It is set to true on every region change and
        /// is never cleared inside this class.
        /// </summary>
        public bool ShouldPerformClustering { get; set; }
        public CustomMap()
            : base()
        {
        }

        public CustomMap(MapSpan region)
            : base(region)
        {
        }

		public MapSpan MapRegion
        {
            get { return (MapSpan)GetValue(MapRegionProperty); }
            set { SetValue(MapRegionProperty, value); }
        }

        public CustomPin SelectedPin
        {
            get { return (CustomPin)GetValue(SelectedPinProperty); }
            set { SetValue(SelectedPinProperty, value); }
        }

        public ObservableCollection<CustomPin> MapPins
        {
            get { return (ObservableCollection<CustomPin>)GetValue(MapPinsProperty); }
            set { SetValue(MapPinsProperty, value); }
        }

        public ObservableCollection<CustomPolyline> Polylines
        {
            get { return (ObservableCollection<CustomPolyline>)GetValue(PolylinesProperty); }
            set { SetValue(PolylinesProperty, value); }
        }

        public int ZoomLevel
        {
            get { return (Int32)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, value); }
        }

        /// <summary>
        /// The base runs first, so bindings and PropertyChanged subscribers see the change before
        /// the map moves. Only the MapRegion name causes a move.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == MapRegionProperty.PropertyName)
            {
                UpdateVisibleRegion();
            }
        }

        /// <summary>
        /// Raises the clustering flag before moving the map, so the flag is already true while
        /// MoveToRegion runs.
        /// </summary>
        private void UpdateVisibleRegion()
        {
            ShouldPerformClustering = true;
            this.MoveToRegion(MapRegion);
        }
    }
}
