/*
 * Contract for workflow links that arrive from outside the app. A link is launched or saved for
 * later, and a saved link can be checked for and run. Prompts ask the user to connect to a server
 * or sign in first, and IsSignedIn and HaveServerContact report those two states.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElbeRix.Flow.Client.MvvmCross.Helpers;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface ILaunchFromExternalLinkService
    {
        Task LaunchWorkFlowLinkOrSaveForLaterExcecution(Uri uri);

        Task ExecuteSavedWorkFlowLinkIfAny();

        bool IsSignedIn();

        bool HaveServerContact();

        void SaveStartableWorkFlow(string data);

        Task PromptUserToConnectToAFlowServerAndTryAgain();

        Task PromptUserToSignInAndExecuteWorkflowLater(Dictionary<string, string> parameters, ContinueFromExternalAppMessageExtension successExternalCallback);

        Task PromptUserToSignInAndExecuteWorkflowSavedWorkflowLater();

        bool HaveSavedWorkflowLink();
    }
}
