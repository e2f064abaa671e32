// Stand-in for MvvmCross 3: the view-model base and its life cycle (construct, Init, ReloadState after a restart, Start; SaveState).
namespace Cirrious.MvvmCross.ViewModels
{
	public interface IMvxViewModel
	{
		void Init(IMvxBundle parameters);

		void ReloadState(IMvxBundle state);

		void Start();

		void SaveState(IMvxBundle state);
	}

	public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
	{
		public void Init(IMvxBundle parameters)
		{
			InitFromBundle(parameters);
		}

		/// <summary>After the process was restarted: the state SaveState wrote before.</summary>
		public void ReloadState(IMvxBundle state)
		{
			ReloadFromBundle(state);
		}

		public void SaveState(IMvxBundle state)
		{
			SaveStateToBundle(state);
		}

		public virtual void Start()
		{
		}

		protected virtual void InitFromBundle(IMvxBundle parameters)
		{
		}

		protected virtual void ReloadFromBundle(IMvxBundle state)
		{
		}

		protected virtual void SaveStateToBundle(IMvxBundle bundle)
		{
		}
	}
}
