/*
 * Backs an about screen with translated labels, the active server's installation name and version
 * read through a session bus built on the app's runtime session, and a command that closes this
 * view model.
 */
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
  public class AboutViewModel : LoggedInViewModelBase   
  {
    public RuntimeSessionExceptionHandlingBus SessionBus { get; }

    public IMvxCommand CloseAboutCommand { get; }

    public string About => Translations.About;
    public string Client => Translations.Client;
    public string Server => Translations.ActiveServer;

    /// <summary>
    /// Both server values are read on every access and raise no change notifications, so a view
    /// shows what the session holds when it binds.
    /// </summary>
    public string ServerName => SessionBus.Session.FlowSession.FlowServerContact.InstallationName;
    public string ServerVersion => SessionBus.Session.FlowSession.FlowServerContact.NcAssemblyVersion.VersionInfo;

    public AboutViewModel()
    {
      CloseAboutCommand = new MvxCommand(() => Close(this));

      this.SessionBus = new RuntimeSessionExceptionHandlingBus(App.State.RuntimeSession, this);
    }
  }
}
