/*
 * Holds the home screen header's bindable state: user and server names, an upper-cased
 * offline-data label, a command that opens the offline view, and flags that decide whether a
 * warning or an arrow shows. The constructor and Refresh set the same values, and Refresh also
 * raises notifications for the plain auto-properties, while the two flag setters notify on their
 * own. SetSyncStatus switches the synchronizing state and re-notifies the values computed from it.
 */
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
  public class HomeScreenHeaderViewModel : MvxViewModel
  {
    public HomeScreenHeaderViewModel(string userName, string serverName, string offlineDataText, IMvxCommand loadOfflineView, bool suitcaseWarning, bool haveOfflineData, bool ownedByOfflineView)
    {
      UserName = userName;
      ServerName = serverName;
      // offlineDataText must not be null because it is upper-cased here; for example "Offline
      // data" is stored as "OFFLINE DATA".
      OfflineDataText = offlineDataText.ToUpper();
      LoadOfflineView = loadOfflineView;
      SuitcaseWarning = suitcaseWarning;
      HaveOfflineData = haveOfflineData;
      // Set only here; Refresh has no parameter for it, so ownership by the offline view is fixed
      // for the header's lifetime.
      this.ownedByOfflineView = ownedByOfflineView;
    }

    public void Refresh(string userName, string serverName, string offlineDataText, IMvxCommand loadOfflineView, bool suitcaseWarning, bool haveOfflineData)
    {
      UserName = userName;
      ServerName = serverName;
      OfflineDataText = offlineDataText.ToUpper();
      LoadOfflineView = loadOfflineView;
      SuitcaseWarning = suitcaseWarning;
      HaveOfflineData = haveOfflineData;
      // The other refreshed values have no setters that notify, so they are raised here.
      RaisePropertyChanged("UserName");
      RaisePropertyChanged("ServerName");
      RaisePropertyChanged("OfflineDataText");
      RaisePropertyChanged("LoadOfflineView");
    }

    public string UserName { get; private set; }
    public string ServerName { get; private set; }
    public string OfflineDataText { get; private set; }
    public IMvxCommand LoadOfflineView { get; private set; }

    private bool haveOfflineData;
    public bool HaveOfflineData
    {
      get { return haveOfflineData; }
      set
      {
        haveOfflineData = value;
        RaisePropertyChanged("HaveOfflineData");
      }
    }

    private bool suitcaseWarning;

    public bool SuitcaseWarning
    {
      get { return suitcaseWarning; }
      set
      {
        suitcaseWarning = value;
        RaisePropertyChanged("SuitcaseWarning");
        // NoWarning and ShowArrow depend on SuitcaseWarning, so they are raised too.
        RaisePropertyChanged("NoWarning");
        RaisePropertyChanged("ShowArrow");
      }
    }

    /// <summary>
    /// The first colour is used while idle and the second while synchronizing, and SetSyncStatus
    /// re-notifies this value.
    /// </summary>
    public string WorkflowsTextColor => !IsSynchronizing ? "#00AAE5" : "#A6A6A6";

    public bool IsSynchronizing { get; private set; }

    public bool NoWarning => !SuitcaseWarning;

    private readonly bool ownedByOfflineView;

    /// <summary>
    /// The arrow shows only when all three hold; for example, owned by the offline view with no
    /// warning but a sync running gives false.
    /// </summary>
    public bool ShowArrow => ownedByOfflineView && NoWarning && !IsSynchronizing;

    internal void SetSyncStatus(bool value)
    {
      IsSynchronizing = value;
      RaisePropertyChanged(() => IsSynchronizing);
      // WorkflowsTextColor and ShowArrow depend on IsSynchronizing, so they are raised together.
      RaisePropertyChanged(() => WorkflowsTextColor);
      RaisePropertyChanged(() => ShowArrow);
    }
  }
}
