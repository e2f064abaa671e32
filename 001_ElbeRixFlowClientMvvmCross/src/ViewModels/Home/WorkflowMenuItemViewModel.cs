/*
 * Abstract base for items in a workflow menu; IconString is null unless a subclass overrides it.
 */
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.Runtime.Menu;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
    public abstract class WorkflowMenuItemViewModel : MvxViewModel
    {
        public virtual string IconString { get; }
    }
}
