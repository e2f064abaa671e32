/*
 * Mutable event data for one push notice; every property is optional, and this type gives no
 * meaning to NotificationType values.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    using System;

    public class PushNotificationEventArg : EventArgs
    {
        public string Title { get; set; }

        public string Body { get; set; }

        public string ExecutionId { get; set; }

        public string ThemeColor { get; set; }

        public int NotificationType { get; set; }
    }
}
