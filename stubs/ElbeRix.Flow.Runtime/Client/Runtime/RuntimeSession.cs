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
	}
}
