/*
 * Messenger message carrying one flag, ReloadMenu, set by the constructor for subscribers to read.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    internal class OfflineViewClosedMessage : MvxMessage
    {
        public bool ReloadMenu { get; private set; }
        public OfflineViewClosedMessage(object sender, bool reloadMenu)
            : base(sender)
        {
            ReloadMenu = reloadMenu;
        }
    }
}
