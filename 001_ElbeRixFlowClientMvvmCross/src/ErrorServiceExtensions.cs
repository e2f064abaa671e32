/*
 * Routes a FlowClientUserMessageException to the matching IErrorService display method according
 * to its category flags, passing the toast choice along.
 */
namespace ElbeRix.Flow.Client.MvvmCross
{
    using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

    public static class ErrorServiceExtensions
    {
        public static void ShowUserMessageException(this IErrorService errorService, FlowClientUserMessageException ex, bool showAsToast = false)
        {
            // Checked first, so an exception flagged as both a user and a network error is shown
            // as a user error. Anything with neither flag is shown as technical, with details and
            // technical info.
            if (ex.IsUserError)
            {
                errorService.ShowUserError(ex.Message, showAsToast);
            }
            else if (ex.IsNetworkError)
            {
                errorService.ShowNetworkError(ex.Message, ex.DetailText, showAsToast);
            }
            else
            {
                errorService.ShowTechnicalError(ex.Message, ex.DetailText, ex.TechnicalInfo, showAsToast);
            }
        }
    }
}
