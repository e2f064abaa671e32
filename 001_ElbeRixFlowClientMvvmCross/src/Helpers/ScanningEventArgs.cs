/*
 * Event arguments carrying a single settable text value.
 */
using System;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class ScanningEventArgs : EventArgs
    {
        public string Text { get; set; }
    }
}
