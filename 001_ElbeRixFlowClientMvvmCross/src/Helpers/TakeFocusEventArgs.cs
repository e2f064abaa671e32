/*
 * Event arguments with no data; raising the event is the whole signal.
 */
using System;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class TakeFocusEventArgs: EventArgs
    {
        public TakeFocusEventArgs()
        {
            
        }
    }
}
