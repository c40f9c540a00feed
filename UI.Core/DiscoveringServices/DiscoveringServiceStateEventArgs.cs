/*
 * Carries the Run or Stop command that both discovery services subscribe to through the Messenger.
 */
using System;

namespace UI.Core.DiscoveringServices
{
    public class DiscoveringServiceStateEventArgs : EventArgs
    {
        public DiscoveringServiceState State { get; private set; }

        public DiscoveringServiceStateEventArgs(DiscoveringServiceState state)
        {
            State = state;
        }
    }
}
