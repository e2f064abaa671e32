/*
 * Describes an uploaded logo, then declares shared enumerations for access levels, client size and
 * type, device and execution status, workflow input, sync sources, user types and value types. The
 * logo's two derived properties depend only on whether FileName is set, not on its text or on
 * Data. Both are recomputed on each read, so setting or clearing FileName changes them at once.
 */
using System;

namespace ElbeRix.Flow.Communication.DC.Administration.Branding {

    public class SharedLogo {

        public const String LOGO_FILE_POSTFIX = "png";

        /// <summary>
        /// Any non-empty FileName yields the same fixed guid, whatever the name. A null or empty
        /// FileName yields Guid.Empty.
        /// </summary>
        public Guid Identifier {
            get {
                if (!String.IsNullOrEmpty(FileName))
                    return new Guid("40013C5E-7638-47E5-8F9B-9C8697378A2E");
                else
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Joins the guid in its default lowercase hyphenated form with ".png", so the uploaded
        /// name's own extension is dropped. A null or empty FileName gives String.Empty.
        /// </summary>
        public String FileServerName {
            get {
                if (!String.IsNullOrEmpty(FileName))
                    return String.Format("{0}.{1}", Identifier, LOGO_FILE_POSTFIX);
                else
                    return String.Empty;
            }
        }

        public Byte[] Data { get; set; }
        public String FileName { get; set; }

    }

}

namespace ElbeRix.Flow.Communication.DC {

    public enum SharedAccessLevel {

        Work,
        AdministerWorkflows,
        AdministerBasicData

    }

    public enum SharedClientSize {

        Small,
        Large,
        None

    }

    public enum SharedClientType {

        Android,
        iOS,
        Web,
        CE,
        Portal,
        Machine,
        Designer,
        TestBench,
        UniversalWindows,
        FlowConnector,
        Regular
    }

    public enum SharedDeviceStatus {
        New,
        Approved,
        Blocked
    }

    public enum SharedExecutionStatus {
        Available,
        Ongoing,
        Completed,
        PartCompleted,
        Done,
    }

    public enum SharedPredefinedWorkflowInput {

        Empty,
        DataSourceWithPagingAndFiltering,
        DataSource,
        VisualPlanning

    }

    /// <summary>
    /// Each member is a bit, so an account fed by both syncs holds AdSync | AzureAdSync = 3, and
    /// None (0) means no bit is set.
    /// </summary>
    [Flags]
    public enum SharedSyncSource {

        None = 0x0,
        AdSync = 0x1,
        AzureAdSync = 0x2,

    }

    public enum SharedUserType {

        FullUser,
        WorkflowUser,
        MachineUser,
        TransactionUser,
        PortalUser,
        PublicUser

    }

    public enum SharedValueType {

        Text,
        Number

    }

}
