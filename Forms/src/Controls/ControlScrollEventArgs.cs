/*
 * Event data that carries a scroll's delta and the current vertical position, both settable after
 * construction.
 */
using System;

namespace Forms.Controls
{
    public class ControlScrollEventArgs : EventArgs
    {
        public float Delta { get; set; }
        public float CurrentY { get; set; }

        public ControlScrollEventArgs(float delta, float currentY)
        {
            Delta = delta;
            CurrentY = currentY;
        }
    }

}
