/*
 * Stores and reads the mobile device management settings, a flow server and a user name, as two
 * shared preference strings under fixed keys. Saving writes both values. Reading fetches both
 * values and builds a configuration from them.
 */
#region Using Directives

using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Strings;
using Cirrious.CrossCore;

#endregion

namespace Services
{
    public class MdmConfigurationManagerService : IMdmConfigurationManagerService
    {
        public readonly string FlowServerKey = "FlowServer";
        public readonly string FlowUserKey = "FlowUser";

        #region IMdmConfigurationManagerService implementation

        public void SaveMdmConfiguration( MdmConfiguration mdmConfiguration )
        {
            var sharedPreferencesService = Mvx.Resolve<ISharedPreferencesService>();

            sharedPreferencesService.PutSharedString( FlowServerKey, mdmConfiguration.FlowServer );
            sharedPreferencesService.PutSharedString( FlowUserKey, mdmConfiguration.UserName );
        }

        public MdmConfiguration GetMdmConfigurationOrNull()
        {
            var sharedPreferencesService = Mvx.Resolve<ISharedPreferencesService>();
            var flowServer = sharedPreferencesService.GetSharedString( FlowServerKey );
            var flowUser = sharedPreferencesService.GetSharedString( FlowUserKey );

            // Null is returned only when both values are blank, so one set value is enough; for
            // example, server "" with user "x" still yields a configuration with an empty server.
            if( string.IsNullOrWhiteSpace( flowServer ) && string.IsNullOrWhiteSpace( flowUser ) )
            {
                return null;
            }

            return new MdmConfiguration( flowServer, flowUser );
        }

        #endregion
    }
}
