/*
 * Lists the device permissions the app can request. The contract ensures a set of them before
 * running grantedAction, and an optional rejectedAction handles a refusal.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
    public enum FlowPermission
    {
        GPS,
        Camera,
        ExternalStorage,
    }

    public interface IPermissionsService
    {
        Task EnsurePermission(IEnumerable<FlowPermission> permissions, System.Action grantedAction);

        Task EnsurePermission(IEnumerable<FlowPermission> permissions, System.Action grantedAction, System.Action rejectedAction);
    }
}
