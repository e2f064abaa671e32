/*
 * Internal delegate for a timer callback that receives a state object.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    internal delegate void TimerCallback(object state);
}
