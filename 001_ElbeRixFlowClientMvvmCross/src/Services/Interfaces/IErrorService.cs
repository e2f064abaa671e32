/*
 * Reports user, network and technical errors with increasing detail; each can be shown as a toast
 * when showAsToast is true.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
	public interface IErrorService 
	{
		void ShowUserError(string message, bool showAsToast = false);

		void ShowNetworkError(string message, string details, bool showAsToast = false);

		void ShowTechnicalError(string message, string details, string technicalInfo = null, bool showAsToast = false);
	}
}
