/*
 * Holds configuration key names for the AADA switch and its client id.
 */
namespace ElbeRix.Flow.Communication.DC.Installer {

    public static class SharedWebConfigurationVariables {

        public const string ENABLE_AADA = "enableAADA";
        public const string AADA_CLIENT_ID = "AADAClientId";

    }

}
