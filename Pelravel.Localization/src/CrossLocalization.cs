/*
 * Hands out one shared Localizer through Current, created on first read by CreateLocalization
 * rather than when the type loads. With PublicationOnly, threads racing on that first read may
 * each construct a Localizer, but the first one stored is returned to every caller afterwards.
 */
using System;

namespace Pelravel.Localization
{
    public class CrossLocalization 
    {
        private static readonly Lazy<Localizer> Implementation = new Lazy<Localizer>(() => CreateLocalization(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        private static Localizer CreateLocalization()
        {
            return new Localizer();
        }

        public static Localizer Current
        {
            get
            {
                var ret = Implementation.Value;
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }
    }
}
