/*
 * One task row for monitoring, linking handover, workflow and process Guids with display strings
 * and an execution status.
 */
namespace ElbeRix.Flow.Communication.DC.Monitoring
{
#pragma warning disable

    using System;

    public class SharedMonitoringTask
    {
        /// <summary>
        /// A compile-time constant, so its value is copied into each assembly that reads it.
        /// </summary>
        public const string UNASSIGNED_IDENTITY = "unassigned";

        public Guid HandoverIdentity { get; set; }

        public Guid WorkflowIdentity { get; set; }

        public Guid ProcessIdentity { get; set; }

        public string BackgroundColor { get; set; }

        public string TaskName { get; set; }

        public string Assignee { get; set; }

        public string Application { get; set; }

        public string CalculatedProcessIdentity { get; set; }

        /// <summary>
        /// This and the time fields below it are strings, so any formatting or parsing is left to
        /// whoever fills and reads them.
        /// </summary>
        public string WaitingTime { get; set; }

        public string Created { get; set; }

        public string WorkStarted { get; set; }

        public string RunTime { get; set; }

        public string WorkFinished { get; set; }

        public SharedExecutionStatus Status { get; set; }
    }

#pragma warning restore
}
