/*
 * Wraps the pin-code service's Begin/End call pairs as awaitable tasks and turns any failure into
 * a neutral result instead of an exception.
 */
using System;
using System.Threading.Tasks;
using ElbeRix.Flow.Client.MvvmCross.FlowCloudServiceReference;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

namespace ElbeRix.Flow.Client.MvvmCross.Services
{
  public class PinCodeServiceWrapper : IPinCodeServiceWrapper
  {
    readonly IPinCodeService pincodeService;

    public PinCodeServiceWrapper(IPinCodeService pincodeService)
    {
      if (pincodeService == null)
      {
        throw new ArgumentNullException("pincodeService");
      }

      this.pincodeService = pincodeService;
    }

    public async Task<String> GetServerAddressAsync(String pinCode)
    {
      try
      {
        // Task.Factory.FromAsync adapts the Begin/End pair; any exception, including one raised in
        // End, yields an empty string, so a failed lookup and an empty address look the same to
        // callers.
        return await Task<String>.Factory.FromAsync(
          pincodeService.BeginGetServerAddress,
          pincodeService.EndGetServerAddress,
          pinCode, null);
      }
      catch
      {
        return String.Empty;
      }
    }

    public async Task<bool> IsServiceOnline()
    {
      try
      {
        return await Task<bool>.Factory.FromAsync(
          pincodeService.BeginIsOnline,
          pincodeService.EndIsOnline, null);
      }
      catch
      {
        // A service that cannot be reached or throws is reported as offline.
        return false;
      }
    }
  }
}
