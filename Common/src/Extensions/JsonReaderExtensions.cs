using Newtonsoft.Json;
using System;
using System.Globalization;

namespace Common.Extensions
{
    /// <summary>
    /// Extensions for <see cref="JsonReader" />.
    /// </summary>
    public static class JsonReaderExtensions
    {
        /// <summary>
        /// Converts the current string to a <see cref="Guid?" />.
        /// </summary>
        /// <param name="reader">The current JsonReader.</param>
        /// <returns>The parsed Guid if valid, otherwise null.</returns>
        public static Guid? ReadAsGuid(this JsonReader reader)
        {
            // ReadAsString advances the reader one token; a null reader, a null token or a
            // non-Guid string all give null here.
            if (Guid.TryParse(reader?.ReadAsString(), out Guid value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Converts the current string to a <see cref="float?" />.
        /// </summary>
        /// <param name="reader">The current JsonReader.</param>
        /// <returns>The parsed float if valid, otherwise null.</returns>
        public static float? ReadAsFloat(this JsonReader reader)
        {
            // Parsing uses the invariant culture, so "1.5" reads the same whatever the process
            // culture is.
            if (float.TryParse(reader?.ReadAsString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Converts the current string to a <see cref="byte?" />.
        /// </summary>
        /// <param name="reader">The current JsonReader.</param>
        /// <returns>The parsed byte if valid, otherwise null.</returns>
        public static byte? ReadAsByte(this JsonReader reader)
        {
            // Values outside 0 to 255 or with a sign fail TryParse and come back as null, not as a
            // clipped value.
            if (byte.TryParse(reader?.ReadAsString(), out byte value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Converts the current string to a <see cref="short?" />.
        /// </summary>
        /// <param name="reader">The current JsonReader.</param>
        /// <returns>The parsed short if valid, otherwise null.</returns>
        public static short? ReadAsShort(this JsonReader reader)
        {
            // Values outside -32768 to 32767 fail TryParse and come back as null rather than
            // overflowing.
            if (short.TryParse(reader?.ReadAsString(), out short value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Converts the current string to a <see cref="long?" />.
        /// </summary>
        /// <param name="reader">The current JsonReader.</param>
        /// <returns>The parsed long if valid, otherwise null.</returns>
        public static long? ReadAsLong(this JsonReader reader)
        {
            // Like the other readers, a failed parse and a JSON null are both returned as null and
            // cannot be told apart.
            if (long.TryParse(reader?.ReadAsString(), out long value))
            {
                return value;
            }

            return null;
        }
    }
}
