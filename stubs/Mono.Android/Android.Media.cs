// Stand-in for Mono.Android's Android.Media: EXIF tags are read and written for real with the served
// SixLabors.ImageSharp, by the names Android gives them. Only the members the parts call.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;

namespace Android.Media
{
    /// <summary>
    /// EXIF tags are read from ImageSharp's profile, matched by tag name without regard to case,
    /// and values that are set stay in memory until SaveAttributes rewrites the whole file.
    /// </summary>
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        FlipHorizontal = 2,
        Rotate180 = 3,
        FlipVertical = 4,
        Transpose = 5,
        Rotate90 = 6,
        Transverse = 7,
        Rotate270 = 8,
    }

    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        readonly string filename;
        readonly ExifProfile profile;

        /// <summary>A file with no EXIF block (or no image) has no attributes; a missing file throws.</summary>
        public ExifInterface(string filename)
        {
            this.filename = filename;
            var info = Image.Identify(filename);
            profile = info?.Metadata.ExifProfile ?? new ExifProfile();
        }

        public string GetAttribute(string tag)
        {
            var value = profile.Values.FirstOrDefault(v => string.Equals(v.Tag.ToString(), tag, StringComparison.OrdinalIgnoreCase))?.GetValue();
            return value switch
            {
                null => null,
                Rational r => Format(r),
                Rational[] rs => string.Join(",", rs.Select(Format)),
                EncodedString e => e.Text,
                IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString(),
            };
        }

        public int GetAttributeInt(string tag, int defaultValue)
            => int.TryParse(GetAttribute(tag), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        /// <summary>Kept until SaveAttributes; a tag this device doesn't know, or a value that doesn't parse, is left out.</summary>
        public void SetAttribute(string tag, string value)
        {
            var property = typeof(ExifTag).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(p => string.Equals(p.Name, tag, StringComparison.OrdinalIgnoreCase) && p.PropertyType.IsGenericType);
            if (property == null)
                return;
            var valueType = property.PropertyType.GetGenericArguments()[0];
            object parsed;
            try
            {
                parsed = Parse(valueType, value);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                return;
            }
            if (parsed == null)
                return;
            typeof(ExifProfile).GetMethod(nameof(ExifProfile.SetValue)).MakeGenericMethod(valueType)
                .Invoke(profile, new[] { property.GetValue(null), parsed });
        }

        /// <summary>Rewrites the file in its own format with the tags set.</summary>
        public void SaveAttributes()
        {
            using (var image = Image.Load(filename, out IImageFormat format))
            {
                image.Metadata.ExifProfile = profile;
                image.Save(filename, Configuration.Default.ImageFormatsManager.FindEncoder(format));
            }
        }

        static string Format(Rational r) => r.Numerator.ToString(CultureInfo.InvariantCulture) + "/" + r.Denominator.ToString(CultureInfo.InvariantCulture);

        static Rational ParseRational(string text)
        {
            var parts = text.Split('/');
            return new Rational(uint.Parse(parts[0], CultureInfo.InvariantCulture), parts.Length > 1 ? uint.Parse(parts[1], CultureInfo.InvariantCulture) : 1);
        }

        static object Parse(Type type, string text)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(Rational))
                return ParseRational(text);
            if (type == typeof(Rational[]))
                return text.Split(',').Select(ParseRational).ToArray();
            if (type == typeof(EncodedString))
                return new EncodedString(text);
            if (type == typeof(ushort) || type == typeof(byte) || type == typeof(uint) || type == typeof(short) || type == typeof(int))
                return Convert.ChangeType(long.Parse(text, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            return null;
        }
    }

    public enum RingtoneType
    {
        Notification = 2,
    }

    public static class RingtoneManager
    {
        /// <summary>
        /// The type is ignored and the notification settings URI is always returned, while Android
        /// gives a different settings URI for ringtone and alarm types.
        /// </summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
    }
}
