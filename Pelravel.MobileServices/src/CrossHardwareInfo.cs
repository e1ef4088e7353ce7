/*
 * Holds the one hardware-information service, constructed as HardwareInfo when Current is first
 * read and reused for every later caller.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossHardwareInfo
    {
        /// <summary>
        /// Because of PublicationOnly, a constructor failure reaches only that caller, and the next
        /// read of Current runs the factory again.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IHardwareInfo> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IHardwareInfo>(() => CreateHardwareInfo(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IHardwareInfo CreateHardwareInfo()
        {
            return new HardwareInfo();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IHardwareInfo Current
        {
            get
            {
                // The first read here is what creates the instance.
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
