/*
 * Decides on automatic updates and update prompts, and tracks when the user was last asked.
 */
using System;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface ISyncSettingsService
    {
        bool ShouldUpdateAutomatically();

        bool IsItTimeToAskAboutUpdate();

        void UpdateLastTimeAsked(DateTime time);

        void ResetLastTimeAsked();
    }
}
