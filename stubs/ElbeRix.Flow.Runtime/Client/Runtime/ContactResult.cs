// Stand-in for the maker's client runtime: what FlowClient.MakeContact gives, a contact or a failure.
namespace ElbeRix.Flow.Client.Runtime
{
	public class ContactResult
	{
		internal ContactResult(FlowServerContact result, FlowServerContactFailure failure)
		{
			Result = result;
			Failure = failure;
		}

		public bool IsSuccess => Result != null;

		public FlowServerContact Result { get; }

		public FlowServerContactFailure Failure { get; }
	}
}
