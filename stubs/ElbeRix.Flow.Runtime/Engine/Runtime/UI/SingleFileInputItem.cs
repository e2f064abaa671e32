// Stand-in for the maker's workflow engine: an item whose value is one file the user gives, kept in the job's storage.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public abstract class SingleFileInputItem : InputInteractionItem
	{
		[JsonIgnore]
		public FilingAssistant FilingAssistant { get; private set; }

		public FileReference Value { get; set; }

		public override bool IsOutputAcceptable => Value != null || AllowEmpty;

		internal override string Output => Value?.Name;

		internal override IEnumerable<FileReference> Files => Value == null ? base.Files : new[] { Value };

		internal override void Attach(Job job)
		{
			base.Attach(job);
			FilingAssistant = job.FilingAssistant;
			FilingAssistant.Attach(Value);
		}
	}
}
