// Stand-in for the unserved Telerik UI for Xamarin input controls (Telerik.XamarinForms.Input): plain
// Xamarin.Forms controls underneath. No renderer of its own.
using System;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadButton : Button
    {
    }

    public static class Geometries
    {
        /// <summary>A circle filling the unit box, as a closed polygon of 36 sides.</summary>
        public static RadPathGeometry Circle
        {
            get
            {
                var figure = new RadPathFigure { StartPoint = new Point(1, 0.5) };
                for (int i = 1; i <= 36; i++)
                {
                    double angle = i * Math.PI / 18;
                    figure.Segments.Add(new RadLineSegment(new Point(0.5 + 0.5 * Math.Cos(angle), 0.5 + 0.5 * Math.Sin(angle))));
                }
                var geometry = new RadPathGeometry();
                geometry.Figures.Add(figure);
                return geometry;
            }
        }
    }
}
