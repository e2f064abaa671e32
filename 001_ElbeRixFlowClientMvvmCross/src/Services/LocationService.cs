/*
 * Gets a single position from the MvvmCross location watcher within a time limit.
 * GetCurrentLocationOrNull starts the watcher, waits for the first fix, an error or the timeout,
 * whichever comes first, and then stops the watcher whatever the outcome. IsRunning reports
 * whether the watcher is currently started.
 */
using Cirrious.MvvmCross.Plugins.Location;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Services
{
    public class LocationService : ILocationService
    {
        private readonly IMvxLocationWatcher locationWatcher;

        public LocationService(IMvxLocationWatcher locationWatcher)
        {
            this.locationWatcher = locationWatcher;
        }

        public async Task<MvxGeoLocation> GetCurrentLocationOrNull(int timeoutMilliseconds)
        {
            var tcs = new TaskCompletionSource<MvxGeoLocation>();
            Action<MvxGeoLocation> success = loc => tcs.TrySetResult(loc);
            // On a watcher error, the task completes with the watcher's last known location
            // instead. An exception while reading it is swallowed, which leaves the task pending
            // until the timeout.
            Action<MvxLocationError> error =
                    locError =>
                    {
                        try
                        {
                            tcs.TrySetResult(locationWatcher.CurrentLocation);
                        }
                        catch (Exception)
                        {
                        }
                    };

            try
            {
                locationWatcher.Start(new MvxLocationOptions { TimeBetweenUpdates = TimeSpan.FromSeconds(1.0) },
                                                        success, error);

                // With a 5000 ms limit and no fix, the delay finishes first and the watcher's
                // CurrentLocation, which may be null, is returned.
                var finishedTask = await Task.WhenAny(Task.Delay(timeoutMilliseconds), tcs.Task);
                var returnedLocation = locationWatcher.CurrentLocation;
                return finishedTask == tcs.Task
                           ? tcs.Task.Result
                           : returnedLocation;
            }
            finally
            {
                // Runs on success, timeout or exception, so the watcher is not left running after
                // the call.
                locationWatcher.Stop();
            }
        }

        public bool IsRunning
        {
            get { return locationWatcher.Started; }
        }
    }
}
