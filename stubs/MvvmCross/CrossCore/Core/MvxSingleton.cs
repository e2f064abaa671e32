// Stand-in for MvvmCross 3: a class whose latest constructed instance is reachable through Instance.
namespace Cirrious.CrossCore.Core
{
	public abstract class MvxSingleton<TInterface> where TInterface : class
	{
		protected MvxSingleton()
		{
			Instance = this as TInterface;
		}

		public static TInterface Instance { get; private set; }
	}
}
