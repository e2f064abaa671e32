// Stand-in for the maker's client runtime: the server's branding (its logo) for the signed-in sitting.
namespace ElbeRix.Flow.Client.Sessions
{
	public class BrandingPortableSession
	{
		readonly FlowSession session;

		internal BrandingPortableSession(FlowSession session)
		{
			this.session = session;
		}

		/// <summary>Reads the logo image from the server and hands its bytes to the action.</summary>
		public void GetLogoContent(Action<Stream> logoContentAction)
		{
			using (var logo = session.Call<Stream>("BrandingLogo", null, null))
				logoContentAction(logo);
		}
	}
}
