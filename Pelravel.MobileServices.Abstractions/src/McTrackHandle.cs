using System.Diagnostics;
using System;
using System.Collections.Generic;

namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Timing starts in the constructor; Stop or Dispose sends the event once with a Duration entry
    /// in milliseconds.
    /// </summary>
    public class McTrackHandle : IDisposable
    {
        public IDictionary<string, string> Data { get; }
        private readonly TrackHandleReadyEvent _finishedEvent;
        private readonly string _identifier;
        private readonly Stopwatch _timer;
        private bool _finished;

        /// <summary>
        /// Constructs a new tracking event
        /// </summary>
        /// <param name="identifier"> The event to track </param>
        /// <param name="dataStore"> A data storage object </param>
        /// <param name="finishedEvent"> A delegate on finished </param>
        public McTrackHandle(string identifier, IDictionary<string, string> dataStore = null, TrackHandleReadyEvent finishedEvent = null)
        {
            _identifier = identifier;
            Data = dataStore ?? new Dictionary<string, string>();
            _finishedEvent = finishedEvent;
            _finished = false;
            _timer = new Stopwatch();

            Start();
        }

        /// <summary>
        /// Starts/Restarts the event
        /// </summary>
        public void Start()
        {
            if (_finished)
            {
                // A finished handle cannot be restarted, because that would report the event
                // twice.
                throw new Exception("Track already fired");
            }

            _timer.Restart();
        }

        /// <summary>
        /// Stops the timer but doesn't reset it
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
            // Duration is written before the finished check, so a second Stop overwrites it and
            // then throws.
            Data["Duration"] = _timer.ElapsedMilliseconds.ToString();

            if (_finished)
            {
                throw new Exception("Track already fired");
            }

            _finished = true;

            var retval = new TrackHandleReadyEventArgs(_identifier, Data);

            // Pass the delegate
            _finishedEvent?.Invoke(this, retval);
        }

        /// <summary>
        /// Calls stop if it hasn't been called
        /// </summary>
        public void Dispose()
        {
            // A Dispose after Stop does nothing, so using blocks are safe with an explicit Stop.
            if (!_finished)
            {
                Stop();
            }
        }
    }
}
