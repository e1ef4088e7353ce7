/*
 * Drives CanvasEditPage as a user would: strokes are added to the canvas, a colour is picked by
 * tapping its box, and the Save or Clear toolbar item is activated. The task from GetStream, taken
 * before any drawing, gives the saved image after Save, or null when the canvas was cleared first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SignaturePad.Forms;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace ServicePro.Tests.SignaturePad
{
    public class CanvasEditPageTests
    {
        public CanvasEditPageTests()
        {
            Xamarin.Forms.Forms.Init(new AndroidX.AppCompat.App.AppCompatActivity(), null);
        }

        [Fact]
        public async Task SavesTheStrokesInTheirColoursAsPng()
        {
            var page = new CanvasEditPage(false, null, SignatureImageFormat.Png);
            page.ConfigurePage(true, true, "#FF202020");
            page.ConfigureColorView(false, null, null, "#FF202020");
            var canvas = page.FindByName<CanvasView>("Canvas");
            // The stream is asked for before drawing; its task completes only when Save is tapped.
            var saved = page.GetStream();

            // A width of 6 makes the stroke cover the pixels sampled on its centre line.
            page.FindByName<Slider>("StrokeSlider").Value = 6;
            // The first stroke is drawn in black along y = 10 from x = 10 to 110, so it passes
            // through (60, 10).
            canvas.AddStroke(new[] { new Point(10, 10), new Point(110, 10) });
            var colorView = ((Grid)page.Content).Children.OfType<ColorViewPhone>().Single();
            // Tapping the blue box sets the colour for later strokes only; the first stroke stays
            // black.
            var blue = ((Grid)colorView.Content).Children.OfType<BoxView>().Single(b => b.Color == Colors.Blue0);
            ((TapGestureRecognizer)blue.GestureRecognizers.Single()).SendTapped(blue);
            // This second stroke is an L shape. (35, 60) lies on its horizontal part and (60, 90)
            // on its vertical part. (90, 60) lies beyond both, so it stays white.
            canvas.AddStroke(new[] { new Point(10, 60), new Point(60, 60), new Point(60, 110) });
            Tap(page, "Save");

            using (var codec = SKCodec.Create(await saved))
            using (var bitmap = SKBitmap.Decode(codec))
            {
                Assert.Equal(SKEncodedImageFormat.Png, codec.EncodedFormat);
                Assert.Equal(Color.Black.ToHex(), Hex(bitmap.GetPixel(60, 10)));
                Assert.Equal(Colors.Blue0.ToHex(), Hex(bitmap.GetPixel(35, 60)));
                Assert.Equal(Colors.Blue0.ToHex(), Hex(bitmap.GetPixel(60, 90)));
                Assert.Equal(Color.White.ToHex(), Hex(bitmap.GetPixel(90, 60)));
            }
        }

        [Fact]
        public async Task SavesNothingOnceTheCanvasIsCleared()
        {
            var page = new CanvasEditPage(true, null, SignatureImageFormat.Png);
            var saved = page.GetStream();

            page.FindByName<CanvasView>("Canvas").AddStroke(new[] { new Point(10, 10), new Point(50, 50) });
            Tap(page, "Clear");
            Tap(page, "Save");

            // Clearing removes the stroke, so saving gives null in place of an image.
            Assert.Null(await saved);
        }

        /// <summary>
        /// Activating the item raises its command as a tap would. Single fails unless exactly one
        /// toolbar item has that text.
        /// </summary>
        private static void Tap(Page page, string toolbarItem)
        {
            ((IMenuItemController)page.ToolbarItems.Single(t => t.Text == toolbarItem)).Activate();
        }

        private static string Hex(SKColor color)
        {
            // Formats the colour as #AARRGGBB so it can be compared with the Color.ToHex strings
            // above.
            return $"#{color.Alpha:X2}{color.Red:X2}{color.Green:X2}{color.Blue:X2}";
        }
    }
}
