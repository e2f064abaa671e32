/*
 * Messenger message naming a grid by Guid and optionally a row, whether to delete it, and how a
 * detail view should close.
 */
using System;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class GridUpdateMessage : MvxMessage
    {
        /// <summary>
        /// Close is the first member, so it is also the default value.
        /// </summary>
        public enum CloseAction
        {
            Close,
            MoveNext,
            MovePrevious
        }
        public Guid GridIdentity { get; private set; }
        public Guid CurrentRowId { get; private set; }
        public bool ShouldDelete { get; private set; }
        public CloseAction DetailViewCloseAction { get; private set; }
        /// <summary>
        /// With this short form, CurrentRowId stays Guid.Empty, ShouldDelete stays false and
        /// DetailViewCloseAction stays Close.
        /// </summary>
        public GridUpdateMessage(object sender, Guid gridIdentity) : base(sender)
        {
            GridIdentity = gridIdentity;
        }

        public GridUpdateMessage(object sender, Guid gridIdentity, Guid currentRowId, bool shouldDelete, CloseAction detailViewCloseAction) : base(sender)
        {
            ShouldDelete = shouldDelete;
            GridIdentity = gridIdentity;
            CurrentRowId = currentRowId;
            DetailViewCloseAction = detailViewCloseAction;
        }
    }
}
