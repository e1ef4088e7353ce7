/*
 * Exposes one lazily created shared instance per service type through Current, built by T's
 * parameterless constructor.
 */
using System;
using Pelravel.Common.Interfaces;
using Pelravel.Common.Models;
using Pelravel.Common.Services;

namespace Pelravel.Common.Services
{
    public abstract class BaseService<T>
        where T : IService
    {
        /// <summary>
        /// Under PublicationOnly, racing threads may each construct one, but all receive the first
        /// published.
        /// </summary>
        protected static System.Lazy<T> Implementation = new System.Lazy<T>(CreateFunction, System.Threading.LazyThreadSafetyMode.PublicationOnly);

        protected static T CreateFunction()
            => Activator.CreateInstance<T>();

        public static T Current
        {
            get { return Implementation.Value; }
        }
    }
}
