/*
 * Declares the portal reachability states of an application package and the SieveType values, each
 * in its own namespace.
 */
namespace ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration {

    public enum SharedApplicationPackagePortalState {

        Alive,
        NotAccessible,
        NotAlive

    }

}

namespace ElbeRix.Flow.Communication.DC {

    public enum SieveType {
        Seed,
        Handover
    }

}
