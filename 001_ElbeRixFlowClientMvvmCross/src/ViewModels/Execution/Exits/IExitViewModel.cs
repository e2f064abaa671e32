/*
 * Exposes a settable IsLast flag for an exit view model.
 */
    
    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Exits
    {
        /// <summary>
        /// Exit cells carry a flag the container sets on the last one.
        /// </summary>
        public interface IExitViewModel : IExecutionCell
        {
            bool IsLast { get; set; }
        }
    }
