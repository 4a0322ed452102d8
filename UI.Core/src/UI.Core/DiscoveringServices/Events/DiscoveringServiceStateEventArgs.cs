/*
 * Command message telling discovering services to start or stop scanning. The private constructor
 * limits it to two shared instances, Run and Stop, each created on first access and then reused.
 */
using System;

namespace UI.Core.DiscoveringServices.Events
{
    public sealed class DiscoveringServiceStateEventArgs : EventArgs
    {
        private DiscoveringServiceStateEventArgs(DiscoveringServiceState state)
        {
            State = state;
        }

        public static DiscoveringServiceStateEventArgs Run => _run
            ?? (_run = new DiscoveringServiceStateEventArgs(DiscoveringServiceState.Run));

        public static DiscoveringServiceStateEventArgs Stop => _stop
            ?? (_stop = new DiscoveringServiceStateEventArgs(DiscoveringServiceState.Stop));

        public DiscoveringServiceState State { get; }

        static DiscoveringServiceStateEventArgs _run;
        static DiscoveringServiceStateEventArgs _stop;
    }
}
