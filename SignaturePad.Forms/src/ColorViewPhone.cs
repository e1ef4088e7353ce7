using System.Linq;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// The colour view shown on phones: the <see cref="Colors"/> palette in the tablet's grid, a hue a
    /// column and a shade a row, with swatches small enough for a phone's width.
    /// </summary>
    public class ColorViewPhone : ColorView
    {
        private static readonly string[] Hues = { "Black", "Red", "Orange", "Yellow", "Green", "Blue", "Purple", "Pink" };

        private readonly Grid GridViewPhone = new Grid { BackgroundColor = Color.LightGray };

        public ColorViewPhone()
        {
            for (var shade = 0; shade < 5; shade++)
            {
                for (var hue = 0; hue < Hues.Length; hue++)
                {
                    var color = (Color)typeof(Colors).GetField(Hues[hue] + shade).GetValue(null);
                    GridViewPhone.Children.Add(new BoxView { Color = color, HeightRequest = 35, WidthRequest = 35 }, hue, shade);
                }
            }

            Content = GridViewPhone;
            InitalizeColorView(GridViewPhone);
            Configure(true, null, null, null);
        }

        ~ColorViewPhone()
        {
            CleanupTapGestured(GridViewPhone);
        }

        public override T GetSelectedView<T>()
        {
            // As on the tablet, the one shrunk swatch is the selected one.
            return GridViewPhone.Children.FirstOrDefault(x => x.Scale < 1) as T;
        }

        protected override void SetupBackgroundColor(string backgroundColorHex)
        {
            if (!string.IsNullOrEmpty(backgroundColorHex))
            {
                GridViewPhone.BackgroundColor = Color.FromHex(backgroundColorHex);
            }
        }
    }
}
