namespace ElbeRix.Flow.Client.Runtime.Suitcases
{
	public class SuitcaseContentsUnnamed
	{
		public DateTime FillDate { get; set; }
		public bool IsExpired { get; set; }
	}
}
