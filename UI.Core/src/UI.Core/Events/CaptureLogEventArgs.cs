/*
 * Event data carrying the time left in a log capture.
 */
using System;

namespace UI.Core.Events
{
    public sealed class CaptureLogEventArgs : EventArgs
    {
        public int TimeLeft { get; private set; }

        public CaptureLogEventArgs(int timeLeft)
        {
            TimeLeft = timeLeft;
        }
    }
}
