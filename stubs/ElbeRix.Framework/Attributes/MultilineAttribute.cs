namespace ElbeRix.Framework.Attributes
{
	public class MultilineAttribute : Attribute
	{
		public MultilineAttribute(bool v) { }
		public MultilineAttribute() { }
	}
}
