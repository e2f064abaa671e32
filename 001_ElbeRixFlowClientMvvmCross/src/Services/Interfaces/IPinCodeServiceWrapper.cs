/*
 * Asynchronously resolves a pin code to a server address and checks whether the service is online.
 */
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public interface IPinCodeServiceWrapper
    {
        Task<string> GetServerAddressAsync(string pinCode);

        Task<bool> IsServiceOnline();
    }
}
