/*
 * Links a user to one named system; both values are free text, and this class checks neither
 * format.
 */
namespace ElbeRix.Flow.Communication.DC
{
	public class SharedSystemUser
	{
		/// <summary>
		/// E.g. connetor id or some other name
		/// </summary>
		public string System { get; set; }

		/// <summary>
		/// User in said system. Colon-separated credentials, or device id.
		/// </summary>
		public string User { get; set; }
	}
}
