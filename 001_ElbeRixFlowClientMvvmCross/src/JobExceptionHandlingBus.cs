using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross
{
    /// <summary>
    /// This class increases reliablility and usability by wrapping all its
    /// invocations into a try-catch block and showing respective error messages
    /// upon user message exceptions
    /// </summary>
    class JobExceptionHandlingBus : ExceptionHandlingBusBase<Job>
    {
        public JobExceptionHandlingBus(Job job, ICanInvalidateSitting caller)
            : base(job, caller) { }

        /// <summary>
        /// Typed alias for Thing so callers work with a Job rather than the generic parameter.
        /// </summary>
        public Job Job => Thing;
    }
}
