/*
 * Constant string keys for values passed in navigation bundles. They cover jobs, executions,
 * subtasks, inboxes, grids, checklists, calendars, camera choice, OpenID sign-in and user details.
 * The writer and the reader must use the same constant, because a key whose value changes no
 * longer finds data stored under the old value.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
	public static class BundleParameterKeys
	{
		/// <summary>
		/// Most values equal their constant names, but JOB_IDENTITY and SUBTASK_IDENTITY use
		/// lowercase values, so compare against the constants, not the names.
		/// </summary>
		public const string JOB_IDENTITY = "job_id";
		public const string EXECUTION_STACK_INFOS = "EXECUTION_STACK_INFOS";
		public const string TAKE_JOB = "TAKE_JOB";
		public const string EXECUTION_IDENTITY = "EXECUTION_IDENTITY";
		public const string THEME_COLOR = "THEME_COLOR";
		public const string SUBTASK_IDENTITY = "sub_task_id";
		public const string SUBWORKFLOW = "SUBWORKFLOW";
		public const string INBOX_IDENTITY = "INBOX_IDENTITY";
		public const string GRID_ALLOW_DELETE = "GRID_ALLOW_DELETE";
		public const string GRID_IDENTITY = "GRID_IDENTITY";
		public const string CHECKLIST_ITEM_ID = "CHECKLIST_ITEM_ID";
		public const string GRID_ROW_ID = "GRID_ROW_ID";
		public const string LAST_FOCUSED_CONTROL_INDEX = "LAST_FOCUSED_CONTROL_INDEX";
		public const string CALENDAR_DETAIL = "CALENDAR_DETAIL";
		public const string CALENDARDATE_READONLY = "CALENDARDATE_READONLY";
		/// <summary>
		/// This value, RuntimeClientExceptionKey, also differs from the constant name.
		/// </summary>
		public const string RUNTIME_CLIENT_STATE_EXCEPTION_KEY = "RuntimeClientExceptionKey";
        public const string FROM_UNCONNECTED = "FROM_UNCONNECTED";
        public const string SHOULD_RELOAD_FROM_WINDOWS = "SHOULD_RELOAD_FROM_WINDOWS";
        public const string USE_FRONT_CAMERA_IF_AVAILABLE = "USE_FRONT_CAMERA_IF_AVAILABLE";
        /// <summary>
        /// From here on, the keys hold OpenID configuration, token and logout values, followed by
        /// serialized authentication info and the user name.
        /// </summary>
        public const string OPEN_ID_NAME = "OPEN_ID_NAME";
        public const string OPEN_ID_AUTOROTY_URL = "OPEN_ID_AUTOROTY_URL";
        public const string OPEN_ID_CLIENT_ID = "OPEN_ID_CLIENT_ID";
        public const string OPEN_ID_CLIENT_SECRET = "OPEN_ID_CLIENT_SECRET";
        public const string OPEN_ID_SCOPE = "OPEN_ID_SCOPE";
        public const string OPEN_ID_ACCESS_TOKEN = "OPEN_ID_ACCESS_TOKEN";
        public const string OPEN_ID_ACESS_TOKEN_EXPIRATION = "OPEN_ID_ACESS_TOKEN_EXPIRATION";
        public const string OPEN_ID_IDENTITY_TOKEN = "OPEN_ID_IDENTITY_TOKEN";
        public const string OPEN_ID_REFRESH_TOKEN = "OPEN_ID_REFRESH_TOKEN";
        public const string AUTHENTICATION_FLOW = "AUTHENTICATION_FLOW";
        public const string REQUIRE_AUTHORIZATION_CODE_HASH = "REQUIRE_AUTHORIZATION_CODE_HASH";
        public const string REQUIRE_ACESSS_TOKEN_HASH = "REQUIRE_ACESSS_TOKEN_HASH";
        public const string OPENID_LOGOUT = "OPENID_LOGOUT";
        public const string USE_OPEN_ID = "USE_OPEN_ID";
        public const string SERIALIZED_AUTH_INFO = "SERIALIZED_AUTH_INFO";
        public const string USER_NAME = "USER_NAME";
        public const string IS_HELP_REQUEST = "IS_HELP_REQUEST";
    }
}
