/*
 * Runs caller-supplied work against a held object and turns failures into user-facing messages or
 * session handling, so exceptions do not escape to the caller. Subclasses pass in the object and
 * the caller; TryOrDefault runs the function, either through the progress service or on a
 * thread-pool task, and returns its result or default(TResult). User-message exceptions are sorted
 * by sitting state: an invalid sitting navigates back to the entry screen, an inactive one flags
 * the caller, and any other is shown. Try adapts an action into this path and reports success as a
 * bool.
 */
using System;
using System.Linq.Expressions;
using System.ServiceModel;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using Cirrious.CrossCore.Core;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using System.Collections.Generic;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross
{
    /// <summary>
    /// This class increases reliablility and usability by wrapping all its
    /// invocations into a try-catch block and showing respective error messages
    /// upon user message exceptions
    /// </summary>
	public abstract class ExceptionHandlingBusBase<T>
    {
        protected ExceptionHandlingBusBase(T thing, ICanInvalidateSitting caller)
        {
            Thing = thing;
            Caller = caller;

            // Both services come from the MvvmCross container, so they must be registered before
            // any bus is constructed.
            ErrorService = Mvx.Resolve<IErrorService>();
            ProgressService = Mvx.Resolve<IProgressService>();
        }
        
        public T Thing { get; private set; }

        ICanInvalidateSitting Caller { get; set; }

        IErrorService ErrorService { get; }

        IProgressService ProgressService { get; }

        /// <summary>
        /// Runs the function on the thing and returns the result.
        /// In case of a FlowClientUserMessageException, any other exception or a timeout
        /// an error message is shown to the user and default TResult is returned.
        /// </summary>
        /// <param name="func">Function to run on the thing.</param>
        /// <param name="useProgressService">If set to <c>true</c> use progress service.</param>
        public async Task<TResult> TryOrDefault<TResult>(Func<T, TResult> func, bool useProgressService = true)
        {
            try
            {
                if (useProgressService)
                {
                    return await ProgressService.WaitFor(() => func(Thing));
                }
                else
                {
                    return await Task.Run(() => func(Thing));
                }
            }
            catch (FlowClientUserMessageException ex)
            {
                // Invalid sitting is checked before inactive sitting, and neither of these two
                // cases shows an error message.
                if (ex.IsInvalidSittingError)
                {
                    ThrowMyselfOut();
                }
                else if (ex.IsInactiveSittingError)
                {
                    Caller.InvalidSitting = true;
                }
                else
                {
                    ErrorService.ShowUserMessageException(ex, false);
                }
            }
            catch (Exception ex)
            {
                // Only a cancellation found as the inner exception counts as a connection issue.
                // That is also the one branch that passes true to ShowUserMessageException.
                if (ex.InnerException is TaskCanceledException)
                {
                    ErrorService.ShowUserMessageException(new FlowClientUserMessageException("Connection issue", ex)
                    {
                        IsNetworkError = true,
                        DetailText = "We are currently experiencing connection issues. " 
    					    + "Please try again later."
                    }, true);
                }
                else
                {
                    ErrorService.ShowUserMessageException(new FlowClientUserMessageException("Error", ex)
                    {
                        TechnicalInfo = ex.StackTrace,
                        DetailText = "Error: " + ex.Message }, false);
                }
            }

            // Reached only after a caught exception, since both successful paths return earlier.
            // This gives false for Try and null for reference results.
            return default(TResult);
        }

        public Task<bool> Try(Action<T> action, bool useProgressService = true)
        {
            // The lambda returns true after the action completes, so false from Try means a
            // handled failure.
            return TryOrDefault(thing => { action(thing); return true; }, useProgressService);
        }

        void ThrowMyselfOut()
        {
            IMvxMainThreadDispatcher mtd 
                = MvxSingleton<IMvxMainThreadDispatcher>.Instance;
            
            // The registered main-thread dispatcher must also implement IMvxViewDispatcher, or
            // this cast throws.
            IMvxViewDispatcher vd = (IMvxViewDispatcher)mtd;
            
            // The history-clearing hint is sent before navigating to EnterViewModel. The state is
            // then saved with its server contact, all queued on the main thread.
            mtd.RequestMainThreadAction(() => 
            { 
                vd.ChangePresentation(new ClearHistoryPresentationHint());

                // The bundle carries only the key OPENID_LOGOUT, with an empty value.
                vd.ShowViewModel(new MvxViewModelRequest(
                    typeof(EnterViewModel), 
                    new MvxBundle(
                        new Dictionary<string, string> { { "OPENID_LOGOUT", string.Empty } }), 
                        null, null));

                App.Instance.SaveState(App.Instance.State.ServerContact);
            });
        }
    }
}
