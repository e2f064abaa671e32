/*
 * Messenger message that optionally carries a checklist item Guid.
 */
using System;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class SubTaskFinishedMessage : MvxMessage
    {
        public Guid ChecklistItemId { get; private set; }
        /// <summary>
        /// With this form ChecklistItemId stays Guid.Empty, which subscribers cannot tell apart
        /// from an explicit empty Guid.
        /// </summary>
        public SubTaskFinishedMessage(object sender)
            : base(sender)
        {
        }

        public SubTaskFinishedMessage(object sender, Guid checklistItemId)
            : base(sender)
        {
            ChecklistItemId = checklistItemId;
        }
    }
}
