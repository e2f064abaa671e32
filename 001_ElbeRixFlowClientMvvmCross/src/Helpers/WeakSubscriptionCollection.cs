/*
 * Collects subscription handles and disposes all of them on Clear or Dispose.
 */
using System;
using System.Collections.Generic;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class WeakSubscriptionCollection : IDisposable
    {
        public void Add(IDisposable subscription)
        {
            this.subs.Add(subscription);
        }

        public void Clear()
        {
            // Iterates a copy, so a subscription's Dispose cannot disturb the enumeration; null
            // entries are skipped, and after Dispose there is nothing to iterate.
            foreach (var s in this.subs?.ToArray() ?? new IDisposable[0])
                s?.Dispose();

            this.subs?.Clear();
        }

        public void Dispose()
        {
            // After the first Dispose the list is null, so a second call does nothing.
            if (this.subs != null)
            {
                this.Clear();
                this.subs = null;
            }
        }

        private List<IDisposable> subs = new List<IDisposable>();
    }
}
