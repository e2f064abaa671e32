// Stand-in for the Flow server: menus, inboxes, workflow definitions, offline packages, results, help requests and images.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ElbeRix.Flow.Communication;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Communication.DC.Administration;
using Newtonsoft.Json.Linq;

namespace ElbeRix.Flow.Server
{
	public partial class FlowServer
	{
		/// <summary>The results of finished executions the server took: execution, workflow, user and result.</summary>
		public List<(Guid Execution, Guid Workflow, string Login, string Result)> FinishedExecutions { get; } = new List<(Guid, Guid, string, string)>();

		readonly Dictionary<string, SharedHelpRequest> helpRequests = new Dictionary<string, SharedHelpRequest>();

		void AddWorkRoutes()
		{
			routes["Menus"] = r =>
			{
				SittingOf(r);
				return data.Menus.Select(m => new SharedMenuConfiguration
				{
					Identifier = m.Identifier,
					Title = Text(m.Title),
					RootItems = m.Items.Select(MenuItem).ToList(),
					Categories = m.Categories.Select(c => new SharedMenuCategory { Title = Text(c.Title), Items = c.Items.Select(MenuItem).ToList() }).ToList(),
				}).ToList();
			};
			routes["Executions"] = r =>
			{
				var login = SittingOf(r).Login;
				return data.Executions.Where(e => !e.Done && (e.PeggedUser == null || e.PeggedUser == login)).Select(e => new
				{
					Info = new SharedExecutionInfo
					{
						ExecutionIdentity = e.ExecutionIdentity,
						Status = e.PickUpDate == null ? SharedExecutionStatus.Available : SharedExecutionStatus.Ongoing,
						WorkflowHeader = Header(e.WorkflowIdentity),
						Title = Text(e.Title),
						TaskName = Text(e.TaskName),
						CreationDate = e.CreationDate,
						PickUpDate = e.PickUpDate,
						LastUser = e.LastUser,
						PeggedUser = e.PeggedUser,
					},
					e.IsImportant,
					e.IsStarred,
				}).ToList();
			};
			routes["TakeExecution"] = r =>
			{
				var login = SittingOf(r).Login;
				var execution = FindExecution(r.GuidArg("EXECUTION"));
				if (execution.PickUpDate != null && execution.LastUser != login)
					throw new Failure(HttpStatusCode.BadRequest, "UserError", "The execution was taken by " + execution.LastUser + ".");
				execution.PickUpDate = DateTime.Now;
				execution.LastUser = login;
				return new SharedHandover { DeliverableExecution = execution.State == null ? null : new PackedContent(execution.State) };
			};
			routes["Handover"] = r =>
			{
				var login = SittingOf(r).Login;
				var identity = r.GuidArg("EXECUTION");
				var execution = data.Executions.FirstOrDefault(e => e.ExecutionIdentity == identity);
				if (execution == null)
				{
					var workflow = Workflow(r.GuidArg("WORKFLOW"));
					execution = new Execution { ExecutionIdentity = identity, WorkflowIdentity = r.GuidArg("WORKFLOW"), Title = (string)workflow["Title"], CreationDate = DateTime.Now };
					data.Executions.Add(execution);
				}
				execution.State = r.BodyAs<SharedHandover>().DeliverableExecution?.Data;
				execution.LastUser = login;
				execution.PickUpDate = null;
				execution.Done = false;
				return null;
			};
			routes["FinishedExecution"] = r =>
			{
				var login = SittingOf(r).Login;
				var identity = r.GuidArg("EXECUTION");
				var workflow = r.GuidArg("WORKFLOW");
				if (data.FailingWorkflows.Contains(workflow))
					throw new Failure(HttpStatusCode.BadRequest, "UserError", "The server refused the result of " + (string)Workflow(workflow)["Title"] + ".");
				FinishedExecutions.Add((identity, workflow, login, r.Body));
				foreach (var execution in data.Executions.Where(e => e.ExecutionIdentity == identity))
					execution.Done = true;
				return null;
			};
			routes["WorkflowDefinition"] = r =>
			{
				SittingOf(r);
				var identity = r.GuidArg("ID");
				return new SharedWorkflowEnvelope { Header = Header(identity), SerializedWorkflow = Workflow(identity).ToString() };
			};
			routes["Suitcases"] = r =>
			{
				SittingOf(r);
				return data.Suitcases.Select(s => new SharedSuitcase
				{
					Identifier = s.Identifier,
					IconIdentifier = s.IconIdentifier,
					Title = Text(s.Title),
					UpdateIntervalHours = s.UpdateIntervalHours,
				}).ToList();
			};
			routes["SuitcaseInstance"] = r =>
			{
				SittingOf(r);
				var identity = r.GuidArg("ID");
				var suitcase = data.Suitcases.FirstOrDefault(s => s.Identifier == identity)
					?? throw new Failure(HttpStatusCode.NotFound, "NotFound", "No offline data package " + identity + ".");
				return new SharedSuitcaseInstance { InstanceIdentifier = Guid.NewGuid(), SuitcaseIdentifier = identity, Inventory = suitcase.Workflows, FillDate = DateTime.Now };
			};
			routes["HelpRequest"] = r =>
			{
				var login = SittingOf(r).Login;
				if (r.Body.Length == 0)
				{
					var request = helpRequests.TryGetValue(r.Arg("ID"), out var found) ? found
						: throw new Failure(HttpStatusCode.NotFound, "NotFound", "No help request " + r.Arg("ID") + ".");
					return new SharedHelpRequestUpdatedProperties { Status = request.Status, ResponseComment = request.ResponseComment };
				}
				var sent = r.BodyAs<SharedHelpRequest>();
				sent.Id = Guid.NewGuid().ToString();
				sent.Login = login;
				sent.Status = SharedHelpRequestStatus.New;
				helpRequests[sent.Id] = sent;
				return sent;
			};
			// The administrator's answer to the help request on an execution: its new status and a comment.
			routes["AnswerHelpRequest"] = r =>
			{
				var execution = r.GuidArg("EXECUTION");
				var request = helpRequests.Values.LastOrDefault(h => h.ExecutionId == execution)
					?? throw new Failure(HttpStatusCode.NotFound, "NotFound", "No help request on " + execution + ".");
				request.Status = Enum.TryParse<SharedHelpRequestStatus>(r.Arg("STATUS"), out var status) ? status
					: throw new Failure(HttpStatusCode.BadRequest, "UserError", "No help request status " + r.Arg("STATUS") + ".");
				request.ResponseComment = r.ArgOrNull("COMMENT");
				return null;
			};
			routes["BrandingLogo"] = r => { SittingOf(r); return BlankPng(200, 60); };
			routes["GetIcon"] = r =>
			{
				// ICON_NAME is "<icon>-<size in pixels>".
				var name = r.Arg("ICON_NAME");
				var dash = name.LastIndexOf('-');
				if (dash < 0 || !data.Icons.Contains(name.Substring(0, dash)) || !int.TryParse(name.Substring(dash + 1), out var size) || size < 1 || size > 1024)
					throw new Failure(HttpStatusCode.NotFound, "NotFound", "No icon " + name + ".");
				return BlankPng(size, size);
			};
		}

		SharedMenuItem MenuItem(Guid identity)
		{
			var inbox = data.Inboxes.FirstOrDefault(i => i.Identifier == identity);
			if (inbox == null)
				return new SharedMenuItem { WorkflowHeaderOrNull = Header(identity) };
			return new SharedMenuItem
			{
				InboxOrNull = new SharedInboxConfiguration
				{
					Identifier = inbox.Identifier,
					IconString = inbox.IconString,
					ColorIndex = inbox.ColorIndex,
					Title = Text(inbox.Title),
					Description = Text(inbox.Description),
					Sieves = inbox.Workflows.Select(w => new SharedInboxWorkflowSieve { WorkflowIdentity = w, CurrentVersionHeaderOrNull = Header(w) }).ToList(),
				}
			};
		}

		JObject Workflow(Guid identity)
		{
			return data.Workflows.OfType<JObject>().FirstOrDefault(w => (Guid)w["Identity"] == identity)
				?? throw new Failure(HttpStatusCode.NotFound, "NotFound", "No workflow " + identity + ".");
		}

		/// <summary>A workflow's header, from its definition and the offline packages that hold it.</summary>
		SharedWorkflowHeader Header(Guid identity)
		{
			var workflow = Workflow(identity);
			return new SharedWorkflowHeader
			{
				Identity = identity,
				Version = identity,
				Title = Text((string)workflow["Title"]),
				Description = Text((string)workflow["Description"]),
				IconIdentifier = (string)workflow["IconString"],
				ThemeColor = (string)workflow["ThemeColor"],
				CanBeStartedWithoutParameters = true,
				SuitcaseVersionIdentifiers = data.Suitcases.Where(s => s.Workflows.Contains(identity)).Select(s => s.Identifier).ToList(),
			};
		}

		Execution FindExecution(Guid identity)
		{
			return data.Executions.FirstOrDefault(e => e.ExecutionIdentity == identity && !e.Done)
				?? throw new Failure(HttpStatusCode.NotFound, "NotFound", "The execution is no longer waiting.");
		}
	}
}
