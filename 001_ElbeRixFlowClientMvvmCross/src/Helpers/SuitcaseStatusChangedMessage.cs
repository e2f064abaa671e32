/*
 * MvvmCross messenger message carrying a sender and a Completed flag. Only the three-argument
 * constructor sets ContentSet; otherwise it stays false.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
	public class SuitcaseStatusChangedMessage : MvxMessage
	{
		public SuitcaseStatusChangedMessage(object sender, bool completed) : base(sender)
		{
			Completed = completed;
		}
		public SuitcaseStatusChangedMessage(object sender, bool completed, bool contentSet) : this(sender, completed)
		{
			ContentSet = contentSet;
		}

		public bool Completed { get; private set; }

		public bool ContentSet { get; private set; }
	}
}
