// Stand-in for MvvmCross 3: the view-model base and its life cycle (construct, Init, Start).
namespace Cirrious.MvvmCross.ViewModels
{
	public interface IMvxViewModel
	{
		void Init(IMvxBundle parameters);

		void Start();
	}

	public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
	{
		public void Init(IMvxBundle parameters)
		{
			InitFromBundle(parameters);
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
