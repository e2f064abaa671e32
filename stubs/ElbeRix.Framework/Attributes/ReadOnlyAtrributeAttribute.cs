namespace ElbeRix.Framework.Attributes
{
	public class ReadOnlyAtrributeAttribute : Attribute
	{
		public ReadOnlyAtrributeAttribute(bool v) { }
		public ReadOnlyAtrributeAttribute() { }
	}
}
