/*
 * Reports whether external power is connected.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Services.Interfaces
{
	public interface IPowerConnectedService
	{
		bool IsPowerConnected();
	}
}
