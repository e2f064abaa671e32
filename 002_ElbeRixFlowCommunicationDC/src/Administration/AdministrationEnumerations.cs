/*
 * Enumerations for administration settings: the authentication flow, client types with an All
 * value, the scope and kind of shared custom properties, and the statuses a help request can take.
 */
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration {
    public enum AuthenticationFlow {

        /// <summary>
        /// Only this member carries a FriendlyName, the spaced text "Authorization Code"; implicit
        /// values run 0 to 2 in declaration order.
        /// </summary>
        [FriendlyName("Authorization Code")]
        AuthorizationCode,
        Hybrid,
        Implicit

    }

    public enum ClientType {
        All,
        Native,
        Web
    }

    public enum SharedCustomPropertyScope {
        Global,
        User
    }

    public enum SharedCustomPropertyType {
        Text,
        Table
    }

    public enum SharedHelpRequestStatus {

        New,
        InProgress,
        SentBack,
        Retried,
        RetriedWithErrors,
        Resolved,
        CancelledByAdministrator,
        CancelledByUser,
        RemovedSessionClosed

    }
}
