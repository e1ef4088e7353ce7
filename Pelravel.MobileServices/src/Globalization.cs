/*
 * Reports the default Java locale as a tag with hyphens, so en_US becomes en-US.
 */
using System;
using Pelravel.MobileServices.Abstractions;

namespace Pelravel.MobileServices
{
    public class Globalization : AbstractGlobalization
    {
        public override string SystemLanguage
        {
            get { return Java.Util.Locale.Default.ToString().Replace('_', '-'); }
        }
    }
}
