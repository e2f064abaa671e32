// Stand-in for MvvmCross 3's Location plugin: the types of a location watcher (the device itself is the host's).
namespace Cirrious.MvvmCross.Plugins.Location
{
	public interface IMvxLocationWatcher
	{
		void Start(MvxLocationOptions options, Action<MvxGeoLocation> success, Action<MvxLocationError> error);

		void Stop();

		bool Started { get; }

		MvxGeoLocation CurrentLocation { get; }
	}

	public class MvxLocationOptions
	{
		public TimeSpan TimeBetweenUpdates { get; set; }
	}

	public class MvxCoordinates
	{
		public double Latitude { get; set; }

		public double Longitude { get; set; }
	}

	public class MvxGeoLocation
	{
		public MvxCoordinates Coordinates { get; set; }
	}

	public class MvxLocationError
	{
		public MvxLocationError(string message)
		{
			Message = message;
		}

		public string Message { get; private set; }
	}
}
