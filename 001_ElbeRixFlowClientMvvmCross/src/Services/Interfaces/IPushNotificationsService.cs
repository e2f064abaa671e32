/*
 * Push notification contract: connecting and disconnecting, registering a callback for refreshed
 * tokens, and passing in received messages. It raises events for received notifications and for
 * starting execution from a notification.
 */
using System;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
	public interface IPushNotificationsService
	{
        void Connect();
        void Disconnect();
        void ListenToTokenRefresh(Action<string> callback);
        void MessageReceived(object userInfo);

        event EventHandler<PushNotificationEventArg> NotificationReceived;
        event EventHandler<PushNotificationEventArg> StartExecutionFromNotification;
    }
}
