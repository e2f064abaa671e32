namespace ElbeRix.Framework
{
	public class FriendlyNameAttribute : Attribute
	{
		public FriendlyNameAttribute(string v) { }
		public FriendlyNameAttribute() { }
	}
}
