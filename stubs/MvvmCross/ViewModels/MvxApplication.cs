// Stand-in for MvvmCross 3: the application object that registers its services and its start.
using Cirrious.CrossCore;

namespace Cirrious.MvvmCross.ViewModels
{
	public interface IMvxAppStart
	{
		void Start(object hint = null);
	}

	public class MvxApplication
	{
		public virtual void Initialize()
		{
		}

		/// <summary>Every public, non-abstract, non-generic class of the application's assembly.</summary>
		protected IEnumerable<Type> CreatableTypes()
		{
			return GetType().Assembly.GetTypes().Where(t => t.IsClass && t.IsPublic && !t.IsAbstract && !t.ContainsGenericParameters);
		}

		/// <summary>The host resolves IMvxAppStart after Initialize and starts it.</summary>
		protected void RegisterAppStart(IMvxAppStart appStart)
		{
			Mvx.RegisterSingleton(appStart);
		}
	}
}
