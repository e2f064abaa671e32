namespace ElbeRix.Flow.Client.Runtime.Suitcases
{
	public class Suitcase
	{
		public SuitcaseContentsUnnamed ContentsOrNull { get; set; }
		public string IconIdentifier { get; set; }
		public Guid Identifier { get; set; }
		public string Title { get; set; }
	}
}
