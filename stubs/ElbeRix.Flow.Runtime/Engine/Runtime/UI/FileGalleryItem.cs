// Stand-in for the maker's workflow engine: files the user adds to the job.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class FileGalleryItem : InputInteractionItem
	{
		public bool AllowAdd { get; set; }
		public bool AllowAddMany { get; set; }
		public ImageSizeMode UploadImageSize { get; set; }

		[JsonIgnore]
		public FilingAssistant FilingAssistant { get; private set; }

		public List<FileReference> Value { get; set; } = new List<FileReference>();

		public bool IsAdded(FileReference file) => FilingAssistant.Holds(file);

		public override bool IsOutputAcceptable => Value.Any() || AllowEmpty;

		internal override string Output => Value.Any() ? string.Join(", ", Value.Select(f => f.Name)) : null;

		internal override bool IsWide => true;

		internal override IEnumerable<FileReference> Files => Value;

		internal override void Attach(Job job)
		{
			base.Attach(job);
			FilingAssistant = job.FilingAssistant;
			Value.ForEach(FilingAssistant.Attach);
		}
	}
}
