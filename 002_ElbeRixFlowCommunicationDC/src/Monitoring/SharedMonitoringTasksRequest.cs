/*
 * An extended query request for monitoring tasks that adds a language code and filters on
 * calculated process identity and assignee identity.
 */
namespace ElbeRix.Flow.Communication.DC.Monitoring
{
#pragma warning disable

    using global::ElbeRix.Flow.Communication.DC.ExtendedQuery;

    public class SharedMonitoringTasksRequest : SharedExtendedQueryRequest
    {
        public string LanguageCode { get; set; }

        public string CalculatedProcessIdentityFilter { get; set; }

        /// <summary>
        /// A plain flag next to the filters; a new instance has it false.
        /// </summary>
        public bool StrictFilter { get; set; }

        public string AssigneeIdentityFilter { get; set; }
    }

#pragma warning restore
}
