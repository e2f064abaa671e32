/*
 * Routes links opened from outside the app. A link whose host matches one of four known hosts has
 * its query decoded into workflow parameters. It is then either published at once as a
 * start-or-continue message, held in the shared App.StartWorkflowLinkOrNull slot until sign-in, or
 * dropped after a connect prompt. A paused workflow id and a control id, both read from shared
 * preferences, are merged into the message, and ResetWorkFlowLink clears both keys and the slot
 * after each publish. ExecuteSavedWorkFlowLinkIfAny finishes the sign-in path by running the held
 * message once the user confirms.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cirrious.CrossCore;
    using Cirrious.MvvmCross.Plugins.Messenger;
    using System.Threading.Tasks;
    using ElbeRix.Flow.Client.MvvmCross.Helpers;

    /// <summary>
    /// Launch from external link serivce.
    /// </summary>
    public class LaunchFromExternalLinkService : ILaunchFromExternalLinkService
    {
        /// <summary>
        /// These hosts are compared against uri.Host; a link with any other host makes
        /// LaunchWorkFlowLinkOrSaveForLaterExcecution return without doing anything.
        /// </summary>
        private const string LINK_RUN_WORKFLOW = "runworkflow";
        private const string DEEP_LINK_RUN_WORKFLOW = "home.deeplink.example";
        /// <summary>
        /// Resume sucess url scheme.
        /// </summary>
        public const string RESUME_SUCCESS_WORKFLOW = "ncflowsuccess";

        /// <summary>
        /// Resume failed url scheme.
        /// </summary>
        public const string RESUME_FAILED_CALLBACK = "ncflowfailed";

        /// <summary>
        /// Launchs the work flow link or save for later excecution.
        /// </summary>
        /// <returns>The work flow link or save for later excecution.</returns>
        /// <param name="uri">URI.</param>
        public async Task LaunchWorkFlowLinkOrSaveForLaterExcecution(Uri uri)
        {
            // Only the host is compared; the scheme and path are not checked.
            if (uri.Host == LINK_RUN_WORKFLOW || uri.Host == DEEP_LINK_RUN_WORKFLOW ||
                uri.Host == RESUME_SUCCESS_WORKFLOW || uri.Host == RESUME_FAILED_CALLBACK)
            {
                var parameters = Mvx.Resolve<IUrlDecoder>().DeocdeUrl(uri.Query);

                var sharedPrefsService = Mvx.Resolve<ISharedPreferencesService>();
                var pausedWorkflowId = sharedPrefsService.GetSharedString("PausedWorkflowId");
                var controlId = sharedPrefsService.GetSharedString(SharedPrefsKeys.CONTROL_TO_UPDATE_ID);

                // An empty string counts as no paused workflow, and empty is what
                // ResetWorkFlowLink writes. The paused workflow wins over a workflowID the link
                // itself carries.
                if (!String.IsNullOrEmpty(pausedWorkflowId))
                    parameters["workflowID"] = pausedWorkflowId;

                // The extension is built only for the two resume hosts and only when a control id
                // is stored. For example, an ncflowfailed link with a stored GUID gives an
                // extension with false, while a runworkflow link always gives null. Guid.Parse
                // throws FormatException if the stored id is not a GUID.
                var messageExtension = uri.Host == RESUME_SUCCESS_WORKFLOW || uri.Host == RESUME_FAILED_CALLBACK ? 
                    !String.IsNullOrEmpty(controlId) ? 
                    new ContinueFromExternalAppMessageExtension(uri.Host == RESUME_SUCCESS_WORKFLOW, Guid.Parse(controlId)) : null : null;
                
                // Server contact is checked before sign-in, so without a connection the link is
                // only reported and not kept for later.
                if (HaveServerContact())
                {
                    if (IsSignedIn())
                    {
                        Mvx.Resolve<IMvxMessenger>().Publish(new StartOrContinueWorkflowMessage(this, parameters)
                        {
                            ContinueFromExternalAppMessageOrNull = messageExtension
                        });

                        // Clearing after the publish stops the same paused workflow id and control
                        // id from being merged into the next link.
                        ResetWorkFlowLink(sharedPrefsService);
                    }
                    else
                    {
                        // Preferences are not reset on this path, so the paused id stays stored
                        // until the held message is run or discarded.
                        await PromptUserToSignInAndExecuteWorkflowLater(parameters, messageExtension);
                    }
                }
                else
                {
                    await PromptUserToConnectToAFlowServerAndTryAgain();
                }
            }
        }

        /// <summary>
        /// Writes empty strings rather than removing the keys; readers treat empty as absent
        /// through String.IsNullOrEmpty.
        /// </summary>
        private static void ResetWorkFlowLink(ISharedPreferencesService sharedPrefsService)
        {
            App.StartWorkflowLinkOrNull = null;
            sharedPrefsService.PutSharedString("PausedWorkflowId", string.Empty);
            sharedPrefsService.PutSharedString(SharedPrefsKeys.CONTROL_TO_UPDATE_ID, string.Empty);
        }

        /// <summary>
        /// Prompts the user to connect to a flow server and try again.
        /// </summary>
        /// <returns>The user to connect to a flow server and try again.</returns>
        public async Task PromptUserToConnectToAFlowServerAndTryAgain()
        {
            await Mvx.Resolve<IDialogService>().ShowDialog("No Flow server connection", "Please connect to a flow server to be able to run the linked workflow", "OK");
        }

        /// <summary>
        /// Prompts the user to sign in and execute workflow later.
        /// </summary>
        /// <returns>The user to sign in and execute workflow later.</returns>
        public async Task PromptUserToSignInAndExecuteWorkflowLater(Dictionary<string, string> parameters, 
                                                                    ContinueFromExternalAppMessageExtension successExternalCallback)
        {
            await Mvx.Resolve<IDialogService>().ShowDialog("No signed in", "Please sign in to Elberix Flow to excecute the workflow.", "OK");

            // Overwrites any message already held, so only the latest link waits for sign-in.
            App.StartWorkflowLinkOrNull = new StartOrContinueWorkflowMessage(this, parameters)
            {
                ContinueFromExternalAppMessageOrNull = successExternalCallback
            };
        }

        /// <summary>
        /// Prompts the user to sign in and execute workflow saved workflow later.
        /// </summary>
        /// <returns>The user to sign in and execute workflow later.</returns>
        public async Task PromptUserToSignInAndExecuteWorkflowSavedWorkflowLater()
        {
            // Shows the prompt only when a message is held and leaves the slot unchanged.
            if (App.StartWorkflowLinkOrNull != null)
            {
                await Mvx.Resolve<IDialogService>().ShowDialog("No signed in", "Please sign in to Elberix Flow to excecute the workflow.", "OK");
            }
        }

        /// <summary>
        /// Determines whether this instance is signed in.
        /// </summary>
        /// <returns>The is signed in.</returns>
        public bool IsSignedIn()
        {
            return App.Instance.State.HasRuntimeSession;
        }

        /// <summary>
        /// Haves the server contact.
        /// </summary>
        /// <returns>The server contact.</returns>
        public bool HaveServerContact()
        {
            return App.Instance.State.HasServerContact;
        }

        /// <summary>
        /// Executes the saved work flow link if any.
        /// </summary>
        /// <returns>The saved work flow link if any.</returns>
        public async Task ExecuteSavedWorkFlowLinkIfAny()
        {
            if (App.StartWorkflowLinkOrNull != null)
            {
                // The slot is checked again after the awaited dialog, because it may have been
                // cleared or replaced while the user was answering.
                if (await Mvx.Resolve<IDialogService>().ShowDialog("Awaiting excecution", "You have a Workflow awaiting to be started. Du you want to execute it?", "Run", "Abort", true)
                    && App.StartWorkflowLinkOrNull != null)
                {
                    Mvx.Resolve<IMvxMessenger>().Publish(App.StartWorkflowLinkOrNull);
                }
            }

            // Runs whether the user chose Run, chose Abort or nothing was held, so a held message
            // is offered only once.
            ResetWorkFlowLink(Mvx.Resolve<ISharedPreferencesService>());
        }

        /// <summary>
        /// Saves the startable work flow.
        /// </summary>
        /// <param name="data">Data.</param>
        public void SaveStartableWorkFlow(string data)
        {
            var parameters = Mvx.Resolve<IUrlDecoder>().DeocdeUrl(data);
            // Unlike the link path, this attaches no paused workflow id or resume extension, and
            // it replaces any message already held.
            App.StartWorkflowLinkOrNull = new StartOrContinueWorkflowMessage(this, parameters);
        }

        /// <summary>
        /// Haves the saved workflow link.
        /// </summary>
        /// <returns>The saved workflow link.</returns>
        public bool HaveSavedWorkflowLink()
        {
            return App.StartWorkflowLinkOrNull != null;
        }
    }
}
