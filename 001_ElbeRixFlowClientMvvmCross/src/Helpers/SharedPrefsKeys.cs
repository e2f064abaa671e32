/*
 * Key names under which workflow ids and the id of the control to update are stored in
 * preferences.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public static class SharedPrefsKeys
    {
        public const string PAUSED_WORKFLOW_ID = "PausedWorkflowId";

        public const string WORKFLOW_ID = "workflowID";

        public static string CONTROL_TO_UPDATE_ID = "ControlToUpdateId";
    }
}
