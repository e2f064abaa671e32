/*
 * Carries one server setting, a flag telling whether login is forced.
 */
namespace ElbeRix.Flow.Communication.DC.Administration.Configuration
{
    public class SharedServerConfiguration
    {
        public bool ForceLogin { get; set; }
    }
}
