/*
 * A list of map positions with a color and an untyped Id, the item type of CustomMap.Polylines.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Forms.Controls
{
    public class CustomPolyline
    {
        public CustomPolyline()
        {
            Positions = new List<Position>();
            // Every constructor chains back to this one, so the app's PolyLine resource is applied
            // first. The color overload then replaces it.
            Color = (Color)MobileApp.CurrentApp.Resources["PolyLine"];
        }

        public CustomPolyline(IEnumerable<Position> positions)
            : this()
        {
            Positions = positions.ToList();
        }

        public CustomPolyline(IEnumerable<Position> positions, Color color)
            : this(positions)
        {
            Color = color;
        }

        public List<Position> Positions { get; set; }
        public Color Color { get; set; }
        public object Id { get; set; }
    }
}
