/*
 * OpenID sign-in contract. Authenticate takes a configuration and a flag for the old Azure mode,
 * RefreshToken uses a refresh token under the same configuration, and Logout ends the session.
 */
using System.Threading.Tasks;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Authentication;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
	public interface IOpenIdAuthenticationService
	{
        Task<SharedOpenIdAuthenticationInfo> Authenticate(SharedUltimateOpenIdConfiguration configuration, bool useOldAzureAuthenticationMode);

        Task<SharedOpenIdAuthenticationInfo> RefreshToken(SharedUltimateOpenIdConfiguration configuration, string refreshToken);

        Task Logout();
	}
}
