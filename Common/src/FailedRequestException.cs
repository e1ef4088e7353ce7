/*
 * Carries a failed request attempt, and optionally the sync component involved, up the call stack
 * as an exception, so a catcher can read both through read-only properties. The constructors
 * mirror the standard Exception ones, and those without a message argument keep the base default
 * message.
 */
using System;
using Common.Models;
using Common.Sync;

namespace Common
{
	public class FailedRequestException : Exception
	{
        private readonly ISyncComponent _syncComponent;
        private readonly IFailedRequestAttempt _requestAttempt;

		/// <summary>
		/// Leaves SyncComponent null, so catchers must null-check it.
		/// </summary>
		public FailedRequestException(IFailedRequestAttempt requestAttempt)
        {
            _requestAttempt = requestAttempt;
		}

		public FailedRequestException(ISyncComponent syncComponent, IFailedRequestAttempt requestAttempt)
		{
            _syncComponent = syncComponent;
			_requestAttempt = requestAttempt;
		}

		public FailedRequestException(ISyncComponent syncComponent, IFailedRequestAttempt requestAttempt, string message) : base(message)
		{
            _syncComponent = syncComponent;
			_requestAttempt = requestAttempt;
		}

		public FailedRequestException(ISyncComponent syncComponent, IFailedRequestAttempt requestAttempt, string message, Exception innerException) : base(message, innerException)
		{
            _syncComponent = syncComponent;
            _requestAttempt = requestAttempt;
		}

        public ISyncComponent SyncComponent => _syncComponent;
        public IFailedRequestAttempt RequestAttempt => _requestAttempt;
	}
}
