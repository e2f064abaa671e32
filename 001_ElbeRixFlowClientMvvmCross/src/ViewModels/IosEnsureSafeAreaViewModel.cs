using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
  public class IosEnsureSafeAreaViewModel : MvxViewModel
  {
    public async Task Loaded()
    {
      // experimentally this was needed to make sure we deal with the iPhone x notch safe area
      await Task.Delay(100);
      ChangePresentation(new ClearHistoryPresentationHint());
      Close(this);
      ShowViewModel<HomeViewModel>();
    }
  }
}
