/*
 * Enumerations for server objects: their kind (user, machine or fragment), a version's error
 * level, and a version's lifecycle state.
 */
namespace ElbeRix.Flow.Communication.DC.WorkflowAdministration {
    public enum ServerObjectType {

        User,
        Machine,
        Fragment,

    }

    public enum ServerObjectVersionError {

        NoErrors,
        Warnings,
        Errors,

    }

    public enum ServerObjectVersionState {

        Created, // 0
        Acquired, // 1
        Committed, // 2
        Published, // 3

    }

}
