/*
 * Returns the top activity as an MvvmCross IMvxView.
 */
using Cirrious.MvvmCross.Views;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface ITopActivityViewConverter
    {
        IMvxView GetTopActivityView();
    }
}
