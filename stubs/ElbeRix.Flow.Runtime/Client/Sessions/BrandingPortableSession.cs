namespace ElbeRix.Flow.Client.Sessions
{
	public class BrandingPortableSession
	{
		public void GetLogoContent(Action<Stream> logoContentAction) { throw new NotImplementedException(); }
	}
}
