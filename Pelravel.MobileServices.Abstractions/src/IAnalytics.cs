/*
 * Declares an analytics contract for tracking events, timing them, identifying users and reporting
 * exceptions. Each of these takes either a single key and value or a dictionary of string
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    public interface IAnalytics
    {
        void Track(string id, string key, string value);
        void Track(string id, IDictionary<string, string> dictionary);
        /// <summary>
        /// Returns an IDisposable, so callers can wrap the timed work in a using block.
        /// </summary>
        IDisposable TrackTime(string id, string key, string value);
        IDisposable TrackTime(string id, IDictionary<string, string> dictionary = null);
        void Identify(string userId, string key, string value);
        void Identify(string userId, IDictionary<string, string> dictionary);
        /// <summary>
        /// When no level is passed, a report is filed as ExceptionLevel.Warning.
        /// </summary>
        void Report(Exception e, string key, string value, ExceptionLevel level = ExceptionLevel.Warning);
        void Report(Exception e, ExceptionLevel level = ExceptionLevel.Warning);
        void Report(Exception e, IDictionary<string, string> dictionary, ExceptionLevel level = ExceptionLevel.Warning);
        Task SetEnabled(bool enabled);
        bool IsEnabled { get; }
    }

    /// <summary>
    /// Handler shape for events that carry a TrackHandleReadyEventArgs payload along with the
    /// object that raised them.
    /// </summary>
    public delegate void TrackHandleReadyEvent(object source, TrackHandleReadyEventArgs e);
}
