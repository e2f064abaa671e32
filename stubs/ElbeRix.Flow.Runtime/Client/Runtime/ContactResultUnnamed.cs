namespace ElbeRix.Flow.Client.Runtime
{
	public class ContactResultUnnamed
	{
		public FlowServerContactFailure Failure { get; set; }
		public bool IsSuccess { get; set; }
		public FlowServerContact Result { get; set; }
	}
}
