/*
 * Asynchronously takes a list of SharedExternalCredential values for entry and returns the
 * resulting list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ElbeRix.Flow.Communication.DC.Authentication;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IExternalCredentialsService
    {
        Task<IEnumerable<SharedExternalCredential>> EnterExternalCredentials(IEnumerable<SharedExternalCredential> credentials);
    }
}
