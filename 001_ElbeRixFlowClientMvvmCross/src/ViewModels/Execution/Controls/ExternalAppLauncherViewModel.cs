/*
 * Drives a workflow control that hands work to an external app and then takes its answer back. The
 * constructor builds a launch command guarded by CanLaunch and collects one URI per platform. It
 * fires the launch right away when AutoRun is set and the guard allows it. Launch records which
 * control is waiting, puts the parent step into a waiting state, writes any input data as JSON,
 * and opens the URIs. The answer comes back through SetCallBackResponse, which fills the model's
 * callback values, marks success or failure, completes the control and refreshes the bound texts.
 */
using System;
using System.Collections.Generic;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime.UI;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using System.Linq;
using ElbeRix.Framework.Json;
using System.IO;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class ExternalAppLauncherViewModel : ControlViewModelBase
    {
        public ExternalAppLauncherItem Model => (ExternalAppLauncherItem)base.Model;
        public string Title => Model.Title;
        public string AndroidUri => Model.AndroidUri;
        public string IosUri => Model.IosUri;
        public string UwpUri => Model.UwpUri;
        public List<string> ExternalAppCallbackKeys => Model.ExternalAppCallbackKeys;
        public Boolean AllowMultipleInvokes => Model.AllowMultipleInvokes;
        /// <summary>
        /// Shows the pre-run text until the model reports success, then the post-run text;
        /// SmallText follows the same rule.
        /// </summary>
        public string LargeText => Model.IsSuccess == false ? Model.PreLargeText : Model.PostLargeText.ToString();
        public string SmallText => Model.IsSuccess == false ? Model.PreSmallText : Model.PostSmallText.ToString();
        public Boolean AutoRun => Model.AutoRun;
        public Boolean HasRunBefore => Model.HasRunBefore;
        public IMvxCommand LaunchCommand { get; private set; }
        /// <summary>
        /// Holds three entries, for Android, iOS and UWP, and Launch passes all of them to the link
        /// service in one call.
        /// </summary>
        readonly List<ExternalAppUri> uris;

        public ExternalAppLauncherViewModel(ExternalAppLauncherItem model, StepViewModelBase container)
            : base(model, container)
        {
            LaunchCommand = new MvxCommand(Launch, CanLaunch);
            ThemeColor = ((UserStepViewModel)Container).ThemeColor;
            uris = new List<ExternalAppUri>
                {
                    new ExternalAppUri(AndroidUri, ExternalAppUri.Client.Android),
                    new ExternalAppUri(IosUri, ExternalAppUri.Client.Ios),
                    new ExternalAppUri(UwpUri, ExternalAppUri.Client.Uwp),
                };
            // This runs after uris is built, because Launch hands that list to the link service.
            if (AutoRun && LaunchCommand.CanExecute())
            {
                Launch();
            }

        }

        public Boolean IsSuccess => Model.IsSuccess;
        public string ThemeColor { get; private set; }
        public string DarkerThemeColor => ColorCalculations.ChangeColorBrightness(ThemeColor, -0.15f);
        public string IconString => Model.IconString;
        /// <summary>
        /// Builds a new spec on every read, using the shared sub-task icon scale.
        /// </summary>
        public IconSpec IconSpec => new IconSpec(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE);

        /// <summary>
        /// Returns null when there is no icon string or the icon store has no icon for it at the
        /// sub-task scale.
        /// </summary>
        public string IconIdentifier
        {
            get
            {
                if (IconString != null && App.Instance.IconStorage.Exists(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE))
                {
                    return App.Instance.IconStorage.GetNativeIconPath(IconString, SubTaskListViewModel.SUB_TASK_ICON_SCALE);
                }
                return null;
            }
        }

        /// <summary>
        /// Allows a repeat launch only when AllowMultipleInvokes is set, so without it the command
        /// is available just until HasRunBefore turns true.
        /// </summary>
        private Boolean CanLaunch()
        {
            return AllowMultipleInvokes || !HasRunBefore;
        }

        private void Launch()
        {
            var linkService = Mvx.Resolve<ILinkHandlingService>();

            // Saves this control's template identity under a shared key so the callback can be
            // matched to this control later.
            Mvx.Resolve<ISharedPreferencesService>().PutSharedString(SharedPrefsKeys.CONTROL_TO_UPDATE_ID,
                Model.Template.Identity.ToString());

            ((UserStepViewModel)Container).Parent.WaitForExternalApplicationInput();
            // The JSON is written only when the input space has at least one name, so an empty
            // space writes nothing.
            if (Model.ExternalAppInputTrinketSpace.Names.Any())
            {
                var serializer = new JsonTrinketSerializer(new JsonTrinketEngineConverter());
                using (var writer = new StringWriter())
                {
                    serializer.Serialize(Model.ExternalAppInputTrinketSpace, writer);
                    linkService.SaveJsonToReadablePlace(writer.ToString());
                }
            }

            linkService.LaunchExternalUri(uris);

        }

        public override bool Completable => true;

        /// <summary>
        /// On success, each callback key is looked up with every "__" replaced by ".". For example,
        /// key "order__id" is looked up as "order.id", and the value is stored under "order__id". A
        /// key with no match is stored with an empty string. On failure, the values are reset to an
        /// empty dictionary.
        /// </summary>
        public void SetCallBackResponse(Boolean success, Dictionary<string, string> messageWorkFlowParameters)
        {
            if (success)
            {
                Model.ExternalAppCallbackValues = new Dictionary<string, string>();
                foreach (string key in ExternalAppCallbackKeys)
                {
                    string output_key = key.Replace("__", ".");
                    string callbackValue;
                    if (messageWorkFlowParameters.TryGetValue(output_key, out callbackValue))
                    {
                        Model.ExternalAppCallbackValues.Add(key, callbackValue);
                    }
                    else
                    {
                        Model.ExternalAppCallbackValues.Add(key, string.Empty);
                    }
                }
                Model.IsSuccess = true;
            }
            else
            {

                Model.ExternalAppCallbackValues = new Dictionary<string, string>();

                Model.IsSuccess = false;
            }

            // Completes the control first, then raises change events so the texts switch between
            // their pre and post versions.
            OnComplete();
            RaisePropertyChanged("LargeText");
            RaisePropertyChanged("SmallText");
            RaisePropertyChanged("IsSuccess");
        }

    }
}
