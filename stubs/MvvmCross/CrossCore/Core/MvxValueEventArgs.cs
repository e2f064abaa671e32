// Stand-in for MvvmCross 3: event arguments carrying one value.
namespace Cirrious.CrossCore.Core
{
	public class MvxValueEventArgs<T> : EventArgs
	{
		public MvxValueEventArgs(T value)
		{
			Value = value;
		}

		public T Value { get; private set; }
	}
}
