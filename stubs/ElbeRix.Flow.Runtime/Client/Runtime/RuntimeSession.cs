namespace ElbeRix.Flow.Client.Runtime
{
	public class RuntimeSession
	{
		public RuntimeSession(FlowSession session) { }
		public void ClearLocallyStartedJob(Guid identity) { throw new NotImplementedException(); }
		public FlowServerContact FlowServerContact { get; set; }
		public FlowSession FlowSession { get; set; }
		public Job GetActiveJob(Guid parentJobId) { throw new NotImplementedException(); }
		public Job GetRunningJob(Guid jobId) { throw new NotImplementedException(); }
		public bool HasPausedOfflineJobs(Guid identifier) { throw new NotImplementedException(); }
		public bool IsRegisteredForPushNotifications { get; set; }
		public string LanguageCode { get; set; }
		public void LogOut() { throw new NotImplementedException(); }
		public SessionMenusUnnamed Menus { get; set; }
		public IEnumerable<IPendingWorkflowAction> PendingActions() { throw new NotImplementedException(); }
		public Job PickUpOrResumeHandedOverJob(Guid executionIdentity) { throw new NotImplementedException(); }
		public void PingServer() { throw new NotImplementedException(); }
		public void ReloadExecutions(bool v) { throw new NotImplementedException(); }
		public void ReloadHelpRequestProperties() { throw new NotImplementedException(); }
		public void ReloadMenusAndExecutions(object parentMeasure) { throw new NotImplementedException(); }
		public void ReloadSuitcases() { throw new NotImplementedException(); }
		public void SetOpenIdAuthenticationInfo(SharedOpenIdAuthenticationInfo authenticationInfo) { throw new NotImplementedException(); }
		public void SetUserOptions(SharedUserOptions sharedUserOptions) { throw new NotImplementedException(); }
		public Job StartLocalJob(Guid identity, ITrinketSpace startTrinkets) { throw new NotImplementedException(); }
		public Job StartOrResumeLocalJob(Guid identity) { throw new NotImplementedException(); }
		public IEnumerable<Suitcase> Suitcases { get; set; }
		public void TakeBackSitting() { throw new NotImplementedException(); }
		public Translations Translations { get; set; }
		public void UpdateDeviceToken(string token) { throw new NotImplementedException(); }
		public RuntimeSession() { }

		// Seam for the engine (Job, sub-tasks); the runtime side fills these.
		/// <summary>The workflow definition JSON: from the server, or from a downloaded suitcase while offline.</summary>
		internal string GetWorkflowDefinition(Guid workflowIdentity) { throw new NotImplementedException(); }
		/// <summary>Where jobs keep their state and files, inside the session's state storage.</summary>
		internal IPersistentStorage JobStorage { get { throw new NotImplementedException(); } }
		/// <summary>A job finished: its result is queued as a pending action for the server, and the job is forgotten.</summary>
		internal void JobFinished(Job job, string resultJson) { throw new NotImplementedException(); }
		/// <summary>A job was handed over (its state goes to the server) or cancelled (stateJsonOrNull null): the job is forgotten.</summary>
		internal void JobEnded(Job job, string stateJsonOrNull) { throw new NotImplementedException(); }
		/// <summary>A plain JSON call to the server over the session's channel (for engine routes such as join status); null body means GET.</summary>
		internal string CallServer(string path, string bodyJsonOrNull) { throw new NotImplementedException(); }
	}
}
