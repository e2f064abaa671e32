/*
 * An extended query request for the instances of one monitored application, in a given language.
 */
namespace ElbeRix.Flow.Communication.DC.Monitoring
{
#pragma warning disable

    using global::ElbeRix.Flow.Communication.DC.ExtendedQuery;
    using System;

    public class SharedMonitoredApplicationInstancesRequest : SharedExtendedQueryRequest
    {
        /// <summary>
        /// The three column-name constants are compile-time strings, so changing one requires every
        /// consuming assembly to be rebuilt.
        /// </summary>
        public const string START_TIME_COLUMN_NAME = "__startTime";

        public const string END_TIME_COLUMN_NAME = "__endTime";

        public const string IDENTIFIER_COLUMN_NAME = "__id";

        public Guid ApplicationIdentity { get; set; }

        public string LanguageCode { get; set; }
    }

#pragma warning restore
}
