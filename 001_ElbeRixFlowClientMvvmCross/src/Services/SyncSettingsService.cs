/*
 * Keeps the offline-data update preferences in shared preferences and decides when the user should
 * be asked to refresh. Asking is due only when the prompt setting is on (default true) and more
 * than five minutes have passed since the last recorded ask. UpdateLastTimeAsked stamps that time
 * and ResetLastTimeAsked clears it, so the next check is due at once.
 */
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using System;
using System.Globalization;


namespace ElbeRix.Flow.Client.MvvmCross.Services
{
  public class SyncSettingsService : ISyncSettingsService
  {    
    public SyncSettingsService()
    {    
      this.preferencesService = Mvx.Resolve<ISharedPreferencesService>();
    }

    #region Public Methods
    public bool ShouldUpdateAutomatically()
    {
      return this.preferencesService.GetSharedBool(ShouldUpdateAutomaticallyKey, true);
    }

    public bool IsItTimeToAskAboutUpdate()
    {
      return this.preferencesService.GetSharedBool(PromptMeIfOfflineDataNeedsRefreshKey, true)
        && this.IsItTimeToUpdate();
    }

    public void UpdateLastTimeAsked(DateTime time)
    {
      // Writing with the invariant culture matches the parse in IsItTimeToUpdate, so the value
      // reads back regardless of the device culture.
      this.preferencesService.PutSharedString(LastTimeAskedTimeKey, time.ToString(CultureInfo.InvariantCulture));
    }

    public void ResetLastTimeAsked()
    {
      this.preferencesService.PutSharedString(LastTimeAskedTimeKey, string.Empty);
    }
    #endregion

    #region Private Methods
    private bool IsItTimeToUpdate()
    {
      var sLastTime = this.preferencesService.GetSharedString(LastTimeAskedTimeKey);

      // No stored time, as after ResetLastTimeAsked, means it is time to ask.
      if (string.IsNullOrWhiteSpace(sLastTime))
        return true;

      try
      {
        var dLastTime = DateTime.Parse(sLastTime, CultureInfo.InvariantCulture);
        // Example: asked at 10:00, a check at 10:04 returns false and one at 10:06 returns true;
        // exactly 10:05 is still false because the comparison is strict.
        return DateTime.Now > dLastTime.AddMinutes(5.0);
      }
      catch (Exception)
      {
        // An unparsable stored value counts as due instead of blocking the prompt.
        return true;
      }
    }
    #endregion

    #region Private Fields
    private readonly ISharedPreferencesService preferencesService;
    private const string ShouldUpdateAutomaticallyKey = "ShouldUpdateAutomatically";
    private const string PromptMeIfOfflineDataNeedsRefreshKey = "PromptMeIfOfflineDataNeedsRefresh";
    private const string LastTimeAskedTimeKey = "LastTimeAsked";
    #endregion
  }
}
