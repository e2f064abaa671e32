using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
    public abstract class ViewModelBase:MvxViewModel
    {
        /*
         * Using a static instance will simplify code a lot, since I have only one instance running and not a background
         * one whos state can be different. The state is maintained across view models.
         */ 
        protected App App { get { return App.Instance; } }
    }
}
