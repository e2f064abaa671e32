// Stand-in for the maker's client runtime: the signed-in user's menus, inboxes, jobs, offline data and pending results.
namespace ElbeRix.Flow.Client.Runtime
{
	public class RuntimeSession
	{
		readonly Dictionary<Guid, Job> jobs = new Dictionary<Guid, Job>();
		readonly Dictionary<Guid, CancellationTokenSource> downloads = new Dictionary<Guid, CancellationTokenSource>();

		/// <summary>A new session: its menus, executions and offline data packages are loaded.</summary>
		public RuntimeSession(FlowSession session) : this(session, new Saved())
		{
			ReloadMenusAndExecutions(null);
			ReloadSuitcases();
		}

		/// <summary>A session again from its saved state.</summary>
		internal RuntimeSession(FlowSession session, Saved data)
		{
			FlowSession = session;
			Data = data;
			Menus = new SessionMenus(this);
			foreach (var action in data.PendingActions)
				action.Session = this;
		}

		/// <summary>What RuntimeClientState saves of the session.</summary>
		internal Saved Data { get; }

		public FlowSession FlowSession { get; }

		public FlowServerContact FlowServerContact => FlowSession.FlowServerContact;

		public string LanguageCode => FlowSession.LanguageCode;

		public Translations Translations => FlowSession.Translations;

		public SessionMenus Menus { get; }

		public IEnumerable<Suitcase> Suitcases => Data.Suitcases.Select(s => new Suitcase(this, s)).ToList();

		public bool IsRegisteredForPushNotifications => Data.IsRegisteredForPushNotifications;

		public IEnumerable<IPendingWorkflowAction> PendingActions()
		{
			lock (Data)
				return Data.PendingActions.ToList();
		}

		#region The sitting

		/// <summary>Throws FlowClientUserMessageException when the sitting is invalid or inactive.</summary>
		public void PingServer()
		{
			FlowSession.Call<string>("Ping", null, null);
		}

		/// <summary>Makes this sitting the user's active one again.</summary>
		public void TakeBackSitting()
		{
			try
			{
				FlowSession.Call<string>("TakeBackSitting", null, "");
			}
			catch (FlowClientUserMessageException e) when (e.IsInvalidSittingError)
			{
				throw new SessionException(e.Message, SessionExceptionLevel.MustLogout);
			}
		}

		/// <summary>Ends the sitting on the server (one the server has ended already is done), then removes the session's saved jobs.</summary>
		public void LogOut()
		{
			try
			{
				FlowSession.Call<string>("LogOut", null, "");
			}
			catch (FlowClientUserMessageException e) when (e.IsInvalidSittingError)
			{
			}
			JobSectors.DeleteSubsector(FlowSession.SharedSession.SessionKey.ToString());
		}

		public void SetOpenIdAuthenticationInfo(SharedOpenIdAuthenticationInfo authenticationInfo)
		{
			FlowSession.SetOpenIdAuthenticationInfo(authenticationInfo);
		}

		/// <summary>The options take effect at the user's next sign-in.</summary>
		public void SetUserOptions(SharedUserOptions sharedUserOptions)
		{
			FlowSession.Call<string>("UserOptions", null, sharedUserOptions);
		}

		public void UpdateDeviceToken(string token)
		{
			FlowSession.Call<string>("DeviceToken", new Dictionary<string, string> { ["TOKEN"] = token }, "");
			Data.IsRegisteredForPushNotifications = true;
		}

		#endregion

		#region Menus and inboxes

		public void ReloadMenusAndExecutions(object parentMeasure)
		{
			Data.Menus = FlowSession.Call<List<SharedMenuConfiguration>>("Menus", null, null);
			ReloadExecutions(false);
		}

		/// <summary>Reloads the executions in the user's inboxes (the flag is not used).</summary>
		public void ReloadExecutions(bool v)
		{
			Data.Executions = FlowSession.Call<List<InboxEntry>>("Executions", null, null);
		}

		internal IEnumerable<SharedWorkflowHeader> WorkflowHeaders => Data.Menus
			.SelectMany(m => m.RootItems.Concat(m.Categories.SelectMany(c => c.Items)))
			.Where(i => i.WorkflowHeaderOrNull != null)
			.Select(i => i.WorkflowHeaderOrNull);

		internal string Text(SharedMultilanguageString text)
		{
			var translations = text?.Translations ?? new List<SharedTranslation>();
			return (translations.FirstOrDefault(t => t.LanguageCode == LanguageCode) ?? translations.FirstOrDefault())?.Value;
		}

		#endregion

		#region Jobs

		/// <summary>
		/// Where jobs keep their state and files, inside the general storage, one subsector per
		/// session. A job's state is the entry named by its execution identity
		/// (ExecutionIdentity.ToString()); its files, if any, the subsector of that name.
		/// </summary>
		internal IPersistentStorage JobStorage => JobSectors.Subsector(FlowSession.SharedSession.SessionKey.ToString());

		IPersistentStorage JobSectors => FlowSession.FlowClient.ClientContext.GeneralStorage.Subsector("Jobs");

		/// <summary>The job of the execution: running in this process, or saved in JobStorage.</summary>
		public Job GetRunningJob(Guid jobId)
		{
			lock (jobs)
			{
				if (jobs.TryGetValue(jobId, out var job))
					return job;
			}
			var id = jobId.ToString();
			if (!JobStorage.ContainsEntry(id))
				return null;
			using (var reader = new StreamReader(JobStorage.ReadEntry(id)))
				return Track(Job.Restore(this, reader.ReadToEnd()));
		}

		public Job GetActiveJob(Guid parentJobId)
		{
			return GetRunningJob(parentJobId);
		}

		internal bool IsRunning(Guid executionIdentity)
		{
			lock (jobs)
				return jobs.ContainsKey(executionIdentity) || JobStorage.ContainsEntry(executionIdentity.ToString());
		}

		/// <summary>The job this user started of the workflow, or a new one.</summary>
		public Job StartOrResumeLocalJob(Guid identity)
		{
			return Data.LocalJobs.TryGetValue(identity, out var executionIdentity) && GetRunningJob(executionIdentity) is Job job
				? job
				: StartLocalJob(identity, null);
		}

		public Job StartLocalJob(Guid identity, ITrinketSpace startTrinkets)
		{
			var job = Job.Start(this, identity, Guid.NewGuid(), startTrinkets);
			Data.LocalJobs[identity] = job.ExecutionIdentity;
			return Track(job);
		}

		public void ClearLocallyStartedJob(Guid identity)
		{
			if (Data.LocalJobs.TryGetValue(identity, out var executionIdentity))
				Forget(executionIdentity);
		}

		/// <summary>Resumes the execution handed over to this user, or takes it from the inbox.</summary>
		public Job PickUpOrResumeHandedOverJob(Guid executionIdentity)
		{
			var entry = Data.Executions.FirstOrDefault(e => e.Info.ExecutionIdentity == executionIdentity);
			if (entry == null)
				return GetRunningJob(executionIdentity) ?? throw new FlowClientUserMessageException("The execution is not in your inbox.") { IsUserError = true };
			return Take(entry);
		}

		/// <summary>Takes the execution from the server and starts or restores its job.</summary>
		internal Job Take(InboxEntry entry)
		{
			var executionIdentity = entry.Info.ExecutionIdentity;
			var running = GetRunningJob(executionIdentity);
			if (running != null)
				return running;
			var handover = FlowSession.Call<SharedHandover>("TakeExecution", new Dictionary<string, string> { ["EXECUTION"] = executionIdentity.ToString() }, "");
			var state = handover.DeliverableExecution?.Data;
			return Track(state == null
				? Job.Start(this, entry.Info.WorkflowHeader.Identity, executionIdentity, null)
				: Job.Restore(this, state));
		}

		Job Track(Job job)
		{
			lock (jobs)
				jobs[job.ExecutionIdentity] = job;
			return job;
		}

		/// <summary>The subsector of the job storage that holds a job's files (the file storage keeps entries and subsectors in one folder, so not under the state entry's name).</summary>
		internal static string FilesSector(Guid executionIdentity) => executionIdentity + ".files";

		void Forget(Guid executionIdentity)
		{
			var id = executionIdentity.ToString();
			lock (jobs)
				jobs.Remove(executionIdentity);
			if (JobStorage.ContainsEntry(id))
				JobStorage.DeleteEntry(id);
			if (JobStorage.SubsectorsIds.Contains(FilesSector(executionIdentity)))
				JobStorage.DeleteSubsector(FilesSector(executionIdentity));
			foreach (var local in Data.LocalJobs.Where(l => l.Value == executionIdentity).ToList())
				Data.LocalJobs.Remove(local.Key);
		}

		/// <summary>A job the engine created itself (a sub-workflow's) is known from here on.</summary>
		internal void JobStarted(Job job)
		{
			Track(job);
		}

		/// <summary>The workflow definition JSON: from the server, or from a downloaded suitcase while offline.</summary>
		internal string GetWorkflowDefinition(Guid workflowIdentity)
		{
			var fromSuitcase = Suitcases.Select(s => s.ContentsOrNull?.DefinitionOrNull(workflowIdentity)).FirstOrDefault(d => d != null);
			if (fromSuitcase != null && !FlowSession.FlowClient.ClientContext.ConnectivityStatusProvider.IsOnline())
				return fromSuitcase;
			try
			{
				return FlowSession.Call<SharedWorkflowEnvelope>("WorkflowDefinition", new Dictionary<string, string> { ["ID"] = workflowIdentity.ToString() }, null).SerializedWorkflow;
			}
			catch (FlowClientUserMessageException e) when (e.IsNetworkError && fromSuitcase != null)
			{
				return fromSuitcase;
			}
		}

		/// <summary>A job finished: its result is queued as a pending action for the server, and the job is forgotten.</summary>
		internal void JobFinished(Job job, string resultJson)
		{
			var header = WorkflowHeaders.FirstOrDefault(h => h.Identity == job.WorkflowIdentity);
			lock (Data)
				Data.PendingActions.Add(new PendingWorkflowAction
				{
					Identifier = job.ExecutionIdentity.ToString(),
					WorkflowIdentity = job.WorkflowIdentity,
					Title = job.Title,
					IconString = header?.IconIdentifier,
					ResultJson = resultJson,
					Session = this,
				});
			Forget(job.ExecutionIdentity);
		}

		/// <summary>A job was handed over (its state goes to the server) or cancelled (stateJsonOrNull null): the job is forgotten.</summary>
		internal void JobEnded(Job job, string stateJsonOrNull)
		{
			if (stateJsonOrNull != null)
			{
				var arguments = new Dictionary<string, string>
				{
					["EXECUTION"] = job.ExecutionIdentity.ToString(),
					["WORKFLOW"] = job.WorkflowIdentity.ToString(),
				};
				FlowSession.Call<string>("Handover", arguments, new SharedHandover { DeliverableExecution = new PackedContent(stateJsonOrNull) });
			}
			Forget(job.ExecutionIdentity);
		}

		/// <summary>A plain JSON call to the server over the session's channel (for engine routes such as join status); null body means GET.</summary>
		internal string CallServer(string path, string bodyJsonOrNull)
		{
			var parts = path.Split(new[] { '?' }, 2);
			var arguments = parts.Length == 1 ? null : parts[1].Split('&').Select(p => p.Split(new[] { '=' }, 2))
				.ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
			return FlowSession.Call<string>(parts[0], arguments, bodyJsonOrNull);
		}

		#endregion

		#region Offline data and pending results

		public void ReloadSuitcases()
		{
			var suitcases = FlowSession.Call<List<SharedSuitcase>>("Suitcases", null, null);
			lock (Data)
			{
				Data.Suitcases = suitcases;
				foreach (var gone in Data.SuitcaseContents.Keys.Where(k => suitcases.All(s => s.Identifier != k)).ToList())
					Data.SuitcaseContents.Remove(gone);
			}
		}

		/// <summary>Whether a started job of a workflow in the suitcase waits to be resumed.</summary>
		public bool HasPausedOfflineJobs(Guid identifier)
		{
			return WorkflowHeaders
				.Where(h => h.SuitcaseVersionIdentifiers.Contains(identifier))
				.Any(h => Data.LocalJobs.TryGetValue(h.Identity, out var executionIdentity) && IsRunning(executionIdentity));
		}

		/// <summary>
		/// Downloads the suitcase's contents in the background, reporting to the delegate: started
		/// with the number of parts, each part, then finished, failed or cancelled.
		/// </summary>
		public void DownloadSuitcase(ISuitcaseDownloadDelegate downloadDelegate)
		{
			var identifier = downloadDelegate.SuitcaseIdentifier;
			var cancel = new CancellationTokenSource();
			lock (downloads)
				downloads[identifier] = cancel;
			var previous = Suitcases.FirstOrDefault(s => s.Identifier == identifier)?.ContentsOrNull?.FillDate;
			Task.Run(() =>
			{
				try
				{
					var argument = new Dictionary<string, string> { ["ID"] = identifier.ToString() };
					var instance = FlowSession.Call<SharedSuitcaseInstance>("SuitcaseInstance", argument, null);
					downloadDelegate.DownloadStarted(instance.Inventory.Count);
					var definitions = new Dictionary<Guid, string>();
					foreach (var workflowIdentity in instance.Inventory)
					{
						cancel.Token.ThrowIfCancellationRequested();
						argument["ID"] = workflowIdentity.ToString();
						definitions[workflowIdentity] = FlowSession.Call<SharedWorkflowEnvelope>("WorkflowDefinition", argument, null).SerializedWorkflow;
						downloadDelegate.DownloadPartiallyCompleted(definitions.Count);
					}
					cancel.Token.ThrowIfCancellationRequested();
					lock (Data)
						Data.SuitcaseContents[identifier] = new SuitcaseContents { FillDate = instance.FillDate, Definitions = definitions };
					downloadDelegate.DownloadFinished(instance.FillDate);
				}
				catch (OperationCanceledException)
				{
					downloadDelegate.DownloadCancelled(previous);
				}
				catch (FlowClientUserMessageException e)
				{
					downloadDelegate.DownloadFailed((e.InnerException as FlowServerFailureException)?.Failure
						?? (FlowFailure)new FlowClientFailure(e.IsNetworkError ? FlowClientFailureReason.ServerNotReachable : FlowClientFailureReason.Other, e.DetailText));
				}
				finally
				{
					lock (downloads)
						downloads.Remove(identifier);
				}
			});
		}

		public void CancelSuitcaseDownload(Guid identifier)
		{
			lock (downloads)
				if (downloads.TryGetValue(identifier, out var cancel))
					cancel.Cancel();
		}

		/// <summary>Reads the status and the answer of each help request sent.</summary>
		public void ReloadHelpRequestProperties()
		{
			foreach (PendingWorkflowAction action in PendingActions().Where(a => a.HasHelpRequest))
			{
				var properties = FlowSession.Call<SharedHelpRequestUpdatedProperties>("HelpRequest", new Dictionary<string, string> { ["ID"] = action.HelpRequestId }, null);
				action.HelpRequestStatus = properties.Status;
				action.HelpRequestResponseComment = properties.ResponseComment;
			}
		}

		#endregion

		/// <summary>The executions of the user's inboxes as the server lists them.</summary>
		internal class InboxEntry
		{
			public SharedExecutionInfo Info { get; set; }

			public bool IsImportant { get; set; }

			public bool IsStarred { get; set; }
		}

		internal class Saved
		{
			public List<SharedMenuConfiguration> Menus { get; set; } = new List<SharedMenuConfiguration>();

			public List<InboxEntry> Executions { get; set; } = new List<InboxEntry>();

			public List<SharedSuitcase> Suitcases { get; set; } = new List<SharedSuitcase>();

			public Dictionary<Guid, SuitcaseContents> SuitcaseContents { get; set; } = new Dictionary<Guid, SuitcaseContents>();

			public List<PendingWorkflowAction> PendingActions { get; set; } = new List<PendingWorkflowAction>();

			/// <summary>The execution each workflow started from the menu runs as.</summary>
			public Dictionary<Guid, Guid> LocalJobs { get; set; } = new Dictionary<Guid, Guid>();

			public bool IsRegisteredForPushNotifications { get; set; }
		}
	}
}
