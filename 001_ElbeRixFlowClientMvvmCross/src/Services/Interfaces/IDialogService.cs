/*
 * Dialog and toast contract. One ShowDialog overload is awaitable and has a single button. The
 * other returns a bool for two buttons and shows as destructive by default. The countdown dialog
 * reports through accept and reject callbacks instead of returning a result.
 */
using System;
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IDialogService
    {
        Task ShowDialog(string title, string message, string acceptText);

        Task<bool> ShowDialog(string title, string message, string acceptText, string rejectText, bool showAsDestructive = true);

        void ShowOkDialog(string title, string message, string okText);

        void ShowCountdownDialog(string message, string separatorText, string acceptText, string rejectText, int delay, Action acceptAction, Action rejectAction);

        void ShowToast(string image, string title, string message);

        void ShowToastWithSound(string image, string title, string message, string sound);
    }
}
