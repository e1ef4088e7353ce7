/*
 * Carries a finished McTrackHandle's event id and property table, including its Duration entry, to
 * the callback that tracks the event.
 */
using System;
using System.Collections.Generic;

namespace Pelravel.MobileServices.Abstractions
{
    public class TrackHandleReadyEventArgs : EventArgs
    {
        public readonly IDictionary<string, string> Table;
        public readonly string Uid;

        public TrackHandleReadyEventArgs(string uid, IDictionary<string, string> table)
        {
            Uid = uid;
            Table = table;
        }
    }
}
