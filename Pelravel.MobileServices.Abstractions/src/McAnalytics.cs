using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;

namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Every call is a no-op until SetEnabled(true); user properties set with Identify are merged
    /// into each report.
    /// </summary>
    public class McAnalytics : IAnalytics
    {
        private IDictionary<string, string> userInfo;
        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Add a custom user property entry
        /// </summary>
        public void Identify(string userId, string key, string value)
        {
            if (!IsEnabled)
            {
                return;
            }

            //store for future analytics calls
            userInfo = new Dictionary<string, string> { { key, value } };
        }

        /// <summary>
        /// Set the dictionary of user properties
        /// </summary>
        public void Identify(string userId, IDictionary<string, string> dictionary)
        {
            if (!IsEnabled)
            {
                return;
            }

            userInfo = dictionary;
        }

        /// <summary>
        /// Adds the passed in properties to the user property dictionary and returns that dictionary
        /// </summary>
        private IDictionary<string, string> CreateOrUpdateUserDataInDictionary(IDictionary<string, string> dictionary = null)
        {
            // The caller's dictionary is modified in place; keys the caller passed in take
            // priority over stored user properties.
            var dictionaryToSend = dictionary ?? new Dictionary<string, string>();

            if (userInfo == null || userInfo.Count == 0 || !IsEnabled)
                return dictionaryToSend;

            foreach (var item in userInfo)
            {
                if (!dictionaryToSend.ContainsKey(item.Key))
                    dictionaryToSend.Add(item.Key, item.Value);
            }

            return dictionaryToSend;
        }

        /// <summary>
        /// Reports the given crash
        /// </summary>
        public void Report(Exception e, string key, string value, ExceptionLevel level = ExceptionLevel.Warning)
        {
            if (!IsEnabled)
            {
                return;
            }

            var dictionary = CreateOrUpdateUserDataInDictionary();
            // The passed key takes priority over a stored user property key.
            dictionary[key] = value;

            Crashes.TrackError(e, dictionary);
        }

        /// <summary>
        /// Tracks the Exception
        /// </summary>
        /// <param name="e"> The Exception object to track </param>
        public void Report(Exception e, ExceptionLevel level = ExceptionLevel.Warning)
        {
            if (!IsEnabled)
            {
                return;
            }

            // Sends the stored dictionary directly, which may be null when Identify was never
            // called.
            Crashes.TrackError(e, userInfo);
        }

        /// <summary>
        /// Tracks the Exception
        /// </summary>
        public void Report(Exception e, IDictionary<string, string> dictionary, ExceptionLevel level = ExceptionLevel.Warning)
        {
            if (!IsEnabled)
            {
                return;
            }

            Crashes.TrackError(e, CreateOrUpdateUserDataInDictionary(dictionary));
        }

        /// <summary>
        /// Report on an event
        /// </summary>
        /// <param name="id"> The event to track (E.g. "viewerOpen") </param>
        /// <param name="key"> A key for the value (E.g. "fileName")</param>
        /// <param name="value"> The value eg. (E.g. "1010001Drawings.pdf") </param>
        public void Track(string id, string key, string value)
        {
            if (!IsEnabled)
            {
                return;
            }

            var dictionary = CreateOrUpdateUserDataInDictionary();
            dictionary[key] = value;

            Track(id, dictionary);

        }
        /// <summary>
        /// Report on an event
        /// </summary>
        /// <param name="id"> The event to track (E.g. "viewerOpen") </param>
        /// <param name="dictionary"> A dictionary to collect extra data </param>
        public void Track(string id, IDictionary<string, string> dictionary)
        {
            if (!IsEnabled)
            {
                return;
            }

            Analytics.TrackEvent(id, CreateOrUpdateUserDataInDictionary(dictionary));
        }

        /// <summary>
        /// This creates a handle to track a event. When it is disposed it adds to a delegated dictionary.time property
        /// With a value of the number of milliseconds in the scope
        /// </summary>
        /// <param name="id"> The event to track </param>
        /// <param name="key"> A key for the value (E.g. "fileName")</param>
        /// <param name="value"> The value eg. (E.g. "1010001Drawings.pdf") </param>
        /// <returns>A dispose able object which sends the event and duration when destroyed</returns>
        public IDisposable TrackTime(string id, string key, string value)
        {
            if (!IsEnabled)
            {
                // Callers get null when disabled and need a null-safe using or Dispose.
                return null;
            }

            var dictionary = CreateOrUpdateUserDataInDictionary();
            dictionary[key] = value;

            return new McTrackHandle(id, dictionary, (source, args) =>
            {
                // The final Track checks IsEnabled again, so nothing is sent if reporting was
                // turned off while the event was timed.
                Track(args.Uid, args.Table);
            });
        }

        /// <summary>
        /// This creates a handle to track a event. When it is disposed it adds to a delegated dictionary.time property
        /// With a value of the number of milliseconds in the scope
        /// </summary>
        /// <param name="id"> The event to track </param>
        /// <param name="dictionary"> A dictionary to collect extra data </param>
        /// <returns>A dispose able object which sends the event and duration when destroyed</returns>
        public IDisposable TrackTime(string id, IDictionary<string, string> dictionary = null)
        {
            if (!IsEnabled)
            {
                return null;
            }

            return new McTrackHandle(id, CreateOrUpdateUserDataInDictionary(dictionary), (source, args) =>
            {
                Track(args.Uid, args.Table);
            });
        }

        /// <summary>
        /// Turn reporting on or off
        /// </summary>
        public async Task SetEnabled(bool enabled)
        {
            // Disabling only clears the local flag; the App Center SDKs are not switched off.
            if (enabled)
            {
                await Crashes.SetEnabledAsync(enabled);
                await Analytics.SetEnabledAsync(enabled);
            }

            IsEnabled = enabled;
        }
    }
}
