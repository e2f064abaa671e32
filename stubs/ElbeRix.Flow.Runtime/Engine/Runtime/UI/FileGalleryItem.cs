namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class FileGalleryItem : InputInteractionItem
	{
		public bool AllowAdd { get; set; }
		public bool AllowAddMany { get; set; }
		public FilingAssistantUnnamed FilingAssistant { get; set; }
		public bool IsAdded(FileReference file) { throw new NotImplementedException(); }
		public string Prompt { get; set; }
		public ImageSizeMode UploadImageSize { get; set; }
		public List<FileReference> Value { get; set; }
	}
}
