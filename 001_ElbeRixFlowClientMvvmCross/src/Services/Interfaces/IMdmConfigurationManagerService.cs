/*
 * Saves an MdmConfiguration and reads it back, returning null when none is available.
 */
using ElbeRix.Flow.Client.MvvmCross.Helpers;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IMdmConfigurationManagerService
    {
        void SaveMdmConfiguration(MdmConfiguration mdmConfiguration);

        MdmConfiguration GetMdmConfigurationOrNull();
    }
}
