/*
 * Holds a domain, user name and password, plus a flag telling whether the domain is the Flow
 * domain.
 */
namespace ElbeRix.Flow.Communication.DC.Authentication
{
    public class SharedExternalCredential
    {
        public string Domain { get; set; }



        public string UserName { get; set; }



        public string Password { get; set; }


        public bool IsFlowDomain { get; set; }
    }
}
