/*
 * Answers edit-lock questions about a flow server object from its CurrentEditor alone, where a
 * null or empty editor means unlocked and names are compared ignoring case under the current
 * culture; IsLockedByOtherUser is built on LockedByOtherUserOrNull.
 */
using System;
using ElbeRix.Flow.Communication.DC.WorkflowAdministration;

namespace ElbeRix.Flow.Communication.DC.Extensions
{
    public static class SharedFlowServerObjectExtension
    {
        /// <summary>
        /// Returns the editor, if another user is editing the flowServerObject, otherwise null.
        /// </summary>
        public static string LockedByOtherUserOrNull(this SharedFlowServerObject flowServerObject, string currentUser)
        {
            // A null object or empty editor gives null; otherwise the editor is returned unless it
            // equals currentUser, so a null currentUser on a locked object returns the editor.
            return string.IsNullOrEmpty(flowServerObject?.CurrentEditor) ? null : (flowServerObject.CurrentEditor.Equals(currentUser, StringComparison.CurrentCultureIgnoreCase) ? null : flowServerObject.CurrentEditor);
        }

        public static bool IsLockedByOtherUser(this SharedFlowServerObject flowServerObject, string currentUser)
        {
            return flowServerObject.LockedByOtherUserOrNull(currentUser) != null;
        }

        public static bool IsLockedByUser(this SharedFlowServerObject flowServerObject, string currentUser)
        {
            // Unlike the other-user check, an empty or null currentUser gives false here instead
            // of being compared.
            return string.IsNullOrEmpty(flowServerObject?.CurrentEditor) || string.IsNullOrEmpty(currentUser) ? false : flowServerObject.CurrentEditor.Equals(currentUser, StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool IsLocked(this SharedFlowServerObject flowServerObject)
        {
            return !string.IsNullOrEmpty(flowServerObject?.CurrentEditor);
        }
    }
}
