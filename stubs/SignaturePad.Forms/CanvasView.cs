// Stand-in for the signature-pad library's drawing canvas (CanvasView and SignatureImageFormat), which
// is not served here. It is compiled into SignaturePad.Forms, the assembly that CanvasEditPage.xaml
// names for it (see README). It keeps the strokes that a touch device feeds it and renders them with
// SkiaSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png,
        Jpeg
    }

    public class CanvasView : View
    {
        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(CanvasView), Color.Black);

        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(CanvasView), 2f);

        public static readonly BindableProperty BackgroundImageProperty =
            BindableProperty.Create(nameof(BackgroundImage), typeof(string), typeof(CanvasView));

        private readonly List<(Point[] Points, Color Color, float Width)> _strokes = new List<(Point[], Color, float)>();

        /// <summary>The colour of the strokes drawn from now on.</summary>
        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        /// <summary>The width of the strokes drawn from now on.</summary>
        public float StrokeWidth
        {
            get { return (float)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }

        /// <summary>The path of an image file drawn under the strokes, at its own size from the top left.</summary>
        public string BackgroundImage
        {
            get { return (string)GetValue(BackgroundImageProperty); }
            set { SetValue(BackgroundImageProperty, value); }
        }

        /// <summary>
        /// A finished stroke as a touch device reports it: the points the finger passed, in the view's
        /// units. It keeps the colour and width current now.
        /// </summary>
        public void AddStroke(IEnumerable<Point> points)
        {
            _strokes.Add((points.ToArray(), StrokeColor, StrokeWidth));
        }

        public void Clear()
        {
            _strokes.Clear();
        }

        /// <summary>
        /// Encodes the drawing, or gives null when nothing is drawn. A <paramref name="strokeColor"/>
        /// draws every stroke in that colour; Color.Default (Color.Accent where the host sets no accent)
        /// keeps each stroke's own. Cropped, the image holds just the strokes; else it spans the view,
        /// the background image and the strokes. No target size is asked for, so the aspect ratio is
        /// always kept.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, Color strokeColor, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            if (_strokes.Count == 0)
            {
                return Task.FromResult<Stream>(null);
            }

            var ink = _strokes
                .Select(s => new SKRect((float)s.Points.Min(p => p.X) - s.Width / 2, (float)s.Points.Min(p => p.Y) - s.Width / 2,
                    (float)s.Points.Max(p => p.X) + s.Width / 2, (float)s.Points.Max(p => p.Y) + s.Width / 2))
                .Aggregate((a, b) => SKRect.Union(a, b));
            using (var background = string.IsNullOrEmpty(BackgroundImage) ? null : SKBitmap.Decode(BackgroundImage))
            {
                var area = ink;
                if (!shouldCrop)
                {
                    area.Union(new SKRect(0, 0, (float)Math.Max(Width, 0), (float)Math.Max(Height, 0)));
                    if (background != null)
                    {
                        area.Union(new SKRect(0, 0, background.Width, background.Height));
                    }
                }

                using (var surface = SKSurface.Create(new SKImageInfo((int)Math.Ceiling(area.Width), (int)Math.Ceiling(area.Height))))
                {
                    var canvas = surface.Canvas;
                    canvas.Clear(BackgroundColor.IsDefault ? SKColors.Transparent : ToSkia(BackgroundColor));
                    canvas.Translate(-area.Left, -area.Top);
                    if (background != null)
                    {
                        canvas.DrawBitmap(background, 0, 0);
                    }

                    foreach (var stroke in _strokes)
                    {
                        using (var paint = new SKPaint
                        {
                            Color = ToSkia(strokeColor.IsDefault ? stroke.Color : strokeColor),
                            StrokeWidth = stroke.Width,
                            Style = SKPaintStyle.Stroke,
                            StrokeCap = SKStrokeCap.Round,
                            StrokeJoin = SKStrokeJoin.Round,
                            IsAntialias = true
                        })
                        using (var path = new SKPath())
                        {
                            path.MoveTo((float)stroke.Points[0].X, (float)stroke.Points[0].Y);
                            foreach (var point in stroke.Points)
                            {
                                path.LineTo((float)point.X, (float)point.Y);
                            }

                            canvas.DrawPath(path, paint);
                        }
                    }

                    using (var image = surface.Snapshot())
                    using (var data = image.Encode(format == SignatureImageFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, 100))
                    {
                        return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
                    }
                }
            }
        }

        private static SKColor ToSkia(Color color)
        {
            return new SKColor((byte)Math.Round(color.R * 255), (byte)Math.Round(color.G * 255), (byte)Math.Round(color.B * 255), (byte)Math.Round(color.A * 255));
        }
    }
}
