// Stand-in for MvvmCross 3: the string dictionary that carries view-model parameters and state.
namespace Cirrious.MvvmCross.ViewModels
{
	public interface IMvxBundle
	{
		IDictionary<string, string> Data { get; }
	}

	public class MvxBundle : IMvxBundle
	{
		public MvxBundle()
			: this(null)
		{
		}

		public MvxBundle(IDictionary<string, string> data)
		{
			Data = data ?? new Dictionary<string, string>();
		}

		public IDictionary<string, string> Data { get; private set; }
	}
}
