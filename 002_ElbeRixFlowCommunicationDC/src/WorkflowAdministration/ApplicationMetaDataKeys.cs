/*
 * Constant key strings for application metadata entries. They cover naming, process identity,
 * design language, icon and colour, monitoring, creation and publication, offline use, origin,
 * store and home listing, business classification, design estimates and usage counts. The class
 * holds nothing besides these constants, so it is never needed as an instance.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration
{
#pragma warning disable

    public class ApplicationMetaDataKeys
    {
        /// <summary>
        /// Each value is const, so it is copied into calling assemblies at compile time, and a
        /// changed string reaches them only after they are rebuilt.
        /// </summary>
        public const string APPLICATION_NAME = "ApplicationName";

        /// <summary>
        /// Passing any of these keys as metaDataKey to GetMetaDataValue returns "0" when the entry
        /// is absent, and an empty string when the metadata dictionary itself is missing.
        /// </summary>
        public const string APPLICATION_SHORT_NAME = "ApplicationShortName";

        public const string APPLICATION_SHORT_DESCRIPTION = "ApplicationShortDescription";

        public const string APPLICATION_LONG_DESCRIPTION = "ApplicationLongDescription";

        public const string PROCESS_ID_TEMPLATE = "ProcessIdTemplate";

        public const string PROCESS_CUSTOMER_ID = "ProcessCustomerId";

        public const string DESIGN_LANGUAGE = "DesignLanguage";

        public const string ICON_STRING_NAME = "IconStringName";

        public const string BACKGROUND_COLOR_INDEX = "BackgroundColorIndex";

        public const string PARTICIPATE_IN_MONITORING = "ParticipateInMonitoring";

        public const string CREATED_BY = "CreatedBy";

        public const string CREATED_DATE = "CreatedDate";

        public const string CREATED_BY_ORG = "CreatedByOrg";

        public const string LATEST_VERSION = "LatestVersion";

        public const string PUBLISHED_BY = "PublishedBy";

        public const string PUBLISHED_DATE = "PublishedDate";

        public const string OFFLINE_RESOURCE = "OfflineResource";

        public const string OFFLINE_UPDATE_INTERVAL = "OfflineUpdateInterval";

        public const string ENVIRONMENT_ORIGIN = "EnvironmentOrigin";

        public const string ORIGIN_FLOW_VERSION = "OriginFlowVersion";

        public const string ORIGIN_WORKFLOW_VERSION = "OriginWorkflowVersion";

        public const string FLOW_STORE_PRODUCT_ID = "FlowStoreProductId";

        public const string FLOW_STORE_PRODUCT_VERSION = "FlowStoreProductVersion";

        public const string FLOW_STORE_PUBLISHED_BY = "FlowStorePublishedBy";

        public const string FLOW_STORE_PRODUCT_LINK = "FlowStoreProductLink";

        public const string FLOW_STORE_SUPPORTED = "FlowStoreSupported";

        public const string FLOW_STORE_SUPPORTED_BY = "FlowStoreSupportedBy";

        public const string FLOW_STORE_SUPPORT_LINK = "FlowStoreSupportLink";

        public const string FLOW_HOME_AVAILABILITY_LEVEL = "FlowHomeAvailabilityLevel";

        public const string FLOW_HOME_LAST_UPLOADED = "FlowHomeLastUploaded";

        public const string PROCESS_BUSINESS_SEGMENT = "ProcessBusinessSegment";

        public const string CUSTOMER_PROCESS = "CustomerProcess";

        public const string PROCESS_TAGS = "ProcessTags";

        public const string DESIGN_STAT_TOTAL_DESIGN_TIME = "DesignStatTotalDesignTime";

        public const string ESTIMATED_DESIGN_HOURS = "EstimatedDesignHours";

        public const string ESTIMATED_BASELINE_CYCLE_TIME = "EstimatedBaselineCycleTime";

        public const string ESTIMATED_BASELINE_CYCLE_COST = "EstimatedBaselineCycleCost";

        public const string ESTIMATED_BASELINE_ONETIME_COST = "EstimatedBaselineOnetimeCost";

        public const string LABOR_COST_PER_HOUR = "LaborCostPerHour";

        public const string AVERAGE_CYCLE_TIME = "AverageCycleTime";

        /// <summary>
        /// In the string-to-string dictionaries of this library, a count or amount stored under
        /// keys like this one is text and must be parsed by readers.
        /// </summary>
        public const string START_COUNT_TOTAL = "StartCountTotal";

        public const string START_COUNT_PER_WEEK = "StartCountPerWeek";

        public const string PARTICIPANT_COUNT = "ParticipantCount";

        public const string LAST_STARTED = "LastStarted";

        /// <summary>
        /// Unlike the other keys, this value starts with a lowercase letter. Dictionaries that use
        /// the default string comparer, such as the one SharedFlowServerObjectMetaData creates,
        /// match keys by exact case, so "IsSeedWorkflow" would not find this entry.
        /// </summary>
        public const string IS_SEED_WORKFLOW = "isSeedWorkflow";
    }

#pragma warning restore
}
