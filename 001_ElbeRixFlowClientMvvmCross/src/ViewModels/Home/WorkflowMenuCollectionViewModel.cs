/*
 * Builds and refreshes the home screen's workflow menu view models from the runtime session's menu
 * data, reaching the session through an exception-handling bus. The reload methods ask the session
 * to reload through the bus, and on success FillMenus rebuilds the whole Menus collection with one
 * reset. After filling, or after a failed full reload while cached menus exist, it may show a
 * one-time dialog about the automatic update preference. The flags for that dialog are kept in
 * shared preferences. The uncategorized inbox view model is created once in the constructor and
 * kept for the object's lifetime.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.Runtime.Menu;
using ElbeRix.Framework.Diagnostic;
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
    public class WorkflowMenuCollectionViewModel
    {
        /// <summary>
        /// Preference keys that record whether a given auto-reload prompt has already been shown.
        /// </summary>
        public const string HAS_ASKED_FOR_AUTO_RELOAD_SETTING = "HAS_ASKED_FOR_AUTO_RELOAD_SETTING";
        public const string HAS_ASKED_FOR_AUTO_RELOAD_SETTING_2 = "HAS_ASKED_FOR_AUTO_RELOAD_SETTING_2";
        public const string HAS_ASKED_FOR_AUTO_RELOAD_SETTING_NO_OFFLINE = "HAS_ASKED_FOR_AUTO_RELOAD_SETTING_NO_OFFLINE";


        private HomeViewModel homeViewModel;

        internal WorkflowMenuCollectionViewModel(RuntimeSessionExceptionHandlingBus sessionBus, HomeViewModel homeViewModel)
        {
            SessionBus = sessionBus;
            this.homeViewModel = homeViewModel;
            Menus = new ResettableCollection<WorkflowMenuViewModel>();
            UncategorizedInbox = new InboxMenuItemViewModel(
                sessionBus.Session.Menus.UncategorizedInbox, sessionBus);
        }
        
        /// <summary>
        /// Searches every item of every menu, categorized or not, and returns the first startable
        /// workflow with a matching identity, or null. AllItems builds a fresh list for each menu
        /// on every call.
        /// </summary>
        public StartableWorkflowViewModel FindStartableWorkflowOrNull(Guid workflowIdentity)
        {
            return Menus
                .SelectMany(m => m.AllItems)
                .OfType<StartableWorkflowViewModel>()
                .FirstOrDefault(vm => vm.Identity == workflowIdentity);
        }

        /// <summary>
        /// Null-object pattern: Always points to the same view model, hides itself when the menu is empty
        /// </summary>
        public InboxMenuItemViewModel UncategorizedInbox { get; private set; }

        /// <summary>
        /// Reads live from the session rather than from a cached value, so it reflects the latest
        /// reload; no change notification is raised for it here.
        /// </summary>
        public bool IsUncategorizedInboxVisible
        {
            get { return SessionBus.Session.Menus.UncategorizedInbox.IsVisible; }
        }

        internal RuntimeSessionExceptionHandlingBus SessionBus { get; private set; }
        
        public ResettableCollection<WorkflowMenuViewModel> Menus { get; private set; }

        /// <summary>
        /// Throws InvalidOperationException when no menu has that identifier, unlike
        /// FindStartableWorkflowOrNull.
        /// </summary>
        public WorkflowMenuViewModel GetMenu(Guid identity)
        {
            return Menus.First(m => m.Identifier == identity);
        }

        /// <summary>
        /// Reloads all the menus
        /// </summary>
        /// <returns>True if the view models should be updated, false if nothing is to be done</returns>
        public async Task<bool> ReloadMenusAndExecutionInfos()
        {
            // Set inside the measured lambda so the outcome can be read after the timing wrapper
            // returns.
            bool fillMenus = false;
            await RootTimeMeasurement.Measure(
                async parentMeasure =>
                {
                    if (await SessionBus.Try(session => session.ReloadMenusAndExecutions(parentMeasure), false))
                    {
                        FillMenus();
                        fillMenus = true;
                    }                        
                });

            // On an unsuccessful reload the session's existing menus are left as they were. The
            // auto-reload prompt is still checked when menus exist and a runtime session is
            // present. Returning false then tells the caller not to update its views.
            if (!fillMenus)
            {
                var menus = SessionBus.Session.Menus;
                if (menus.Menus.Any() && App.Instance.State.HasRuntimeSession)
                {
                    CheckUserForAutoReloadSetting(menus.HasOfflineWorkflows);
                }

                return false;
            }

            return true;
        }


        public HomeViewModel HomeViewModel
        {
            get { return homeViewModel; }
        }

        public async Task ReloadExecutionInfos()
        {
            // Reloads executions only, without a time measurement, and rebuilds the menus when Try
            // yields true.
            if (await SessionBus.Try(session => session.ReloadExecutions(false), true))
                FillMenus();
        }
        
        public bool HasOfflineWorkflows { get; private set; }

        internal void FillMenus()
        {
            var menus = SessionBus.Session.Menus;

            // Creates new view models for every menu, so per-menu view state such as IsExpanded
            // starts over. ToArray builds them once before both the reset and the Any check.
            var allMenus = menus.Menus.Select(m => new WorkflowMenuViewModel(m, SessionBus, homeViewModel)).ToArray();
            Menus.Reset(allMenus);

            HasOfflineWorkflows = menus.HasOfflineWorkflows;
            // With no menus nothing is prompted.
            if (allMenus.Any())
            {
                CheckUserForAutoReloadSetting(menus.HasOfflineWorkflows);
            }
        }

        /// <summary>
        /// Each branch prompts at most once, guarded by a stored asked flag.
        /// ShouldUpdateAutomatically counts as true when it was never stored.
        /// </summary>
        public void CheckUserForAutoReloadSetting(bool hasOfflineWorkflows)
        {

            var preferences = Mvx.Resolve<ISharedPreferencesService>();
            var translations = homeViewModel.Translations;
            if (hasOfflineWorkflows)
            {
                // Offline branch: if automatic updating is on and this prompt was never shown, it
                // turns automatic updating off and marks the prompt shown before the dialog
                // appears. The setting therefore changes whatever the user answers, and a positive
                // answer only opens the settings screen.
                if (preferences.GetSharedBool("ShouldUpdateAutomatically", true) && !preferences.GetSharedBool(HAS_ASKED_FOR_AUTO_RELOAD_SETTING_2, false))
                {
                    preferences.PutSharedBool("ShouldUpdateAutomatically", false);
                    preferences.PutSharedBool(HAS_ASKED_FOR_AUTO_RELOAD_SETTING_2, true);
                    Cirrious.CrossCore.Mvx.Resolve<IDialogService>()
                .ShowDialog(translations.OfflineWorkflows, translations.OfflineAutoReloadQuestionDescription, translations.OpenSettings, translations.OK,false)
                    .ContinueWith(async dialog =>
                    {
                        // The dialog result is awaited inside a continuation, so this method
                        // returns before the user answers.
                        var openDialog = await dialog;
                        if (openDialog)
                            homeViewModel.SettingsSelectedCommand.Execute();
                    });
                }

            }
            else
            {
                // No-offline branch: prompts only when automatic updating is off and this prompt
                // was never shown.
                if (!preferences.GetSharedBool("ShouldUpdateAutomatically", true) && !preferences.GetSharedBool(HAS_ASKED_FOR_AUTO_RELOAD_SETTING_NO_OFFLINE, false))
                {

                    Cirrious.CrossCore.Mvx.Resolve<IDialogService>()
                .ShowDialog(translations.EnableAutoReload, translations.AutoReloadDisabled, translations.EnableAutoReload, translations.Cancel, false)
                    .ContinueWith(async dialog =>
                    {
                        var openDialog = await dialog;
                        // Automatic updating is re-enabled only on a positive answer.
                        if (openDialog)
                            preferences.PutSharedBool("ShouldUpdateAutomatically", true);
                        // Marked as asked after either answer, so until the dialog closes the flag
                        // is still unset.
                        preferences.PutSharedBool(HAS_ASKED_FOR_AUTO_RELOAD_SETTING_NO_OFFLINE, true);
                    });



                }
            }
        }
    }
}
