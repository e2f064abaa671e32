using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross
{
	/// <summary>
	/// This class increases reliablility and usability by wrapping all its
	/// invocations into a try-catch block and showing respective error messages
	/// upon user message exceptions
	/// </summary>
	public class RuntimeSessionExceptionHandlingBus : ExceptionHandlingBusBase<RuntimeSession>
	{
		public RuntimeSessionExceptionHandlingBus (RuntimeSession session, ICanInvalidateSitting caller)
            : base(session, caller) {}

        /// <summary>
        /// Typed alias for Thing so callers work with a RuntimeSession rather than the generic
        /// parameter.
        /// </summary>
        public RuntimeSession Session => Thing;
	}
}
