// Stand-in for the maker's client runtime: an inbox, the executions of its workflows waiting for the user.
namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class Inbox : WorkflowMenuItem
	{
		readonly RuntimeSession session;
		readonly SharedInboxConfiguration configurationOrNull;

		/// <summary>Without a configuration, the inbox of the executions that no inbox of the menus takes in.</summary>
		internal Inbox(RuntimeSession session, SharedInboxConfiguration configurationOrNull)
		{
			this.session = session;
			this.configurationOrNull = configurationOrNull;
		}

		public string Title => session.Text(configurationOrNull?.Title);

		public string Description => session.Text(configurationOrNull?.Description);

		public string IconString => configurationOrNull?.IconString;

		public string ThemeColor => Color(0);

		public string SecondThemeColor => Color(1);

		public string ThirdThemeColor => Color(2);

		/// <summary>Computed from the session's executions at each call, so a reload shows at once.</summary>
		public IEnumerable<ResumableWorkflow> ResumableWorkflows => session.Data.Executions
			.Where(e => configurationOrNull != null ? Takes(configurationOrNull, e) : !AllInboxes().Any(i => Takes(i, e)))
			.Select(e => new ResumableWorkflow(e, session)).ToList();

		public bool HasRunningWorkflow => ResumableWorkflows.Any(w => w.IsRunning);

		public override bool IsVisible => configurationOrNull != null || ResumableWorkflows.Any();

		static bool Takes(SharedInboxConfiguration inbox, RuntimeSession.InboxEntry entry)
		{
			return inbox.Sieves.Any(s => s.WorkflowIdentity == entry.Info.WorkflowHeader.Identity);
		}

		IEnumerable<SharedInboxConfiguration> AllInboxes()
		{
			return session.Data.Menus.SelectMany(m => m.RootItems.Concat(m.Categories.SelectMany(c => c.Items)))
				.Where(i => i.InboxOrNull != null).Select(i => i.InboxOrNull);
		}

		/// <summary>The theme's colours from the inbox's colour index on.</summary>
		string Color(int offset)
		{
			var colors = session.FlowSession.ActiveTheme?.ColorHexCodes;
			if (configurationOrNull == null || colors == null || colors.Count == 0)
				return null;
			return colors[(configurationOrNull.ColorIndex + offset) % colors.Count];
		}
	}
}
