namespace ElbeRix.Framework.Attributes
{
	public class ApplicationPackageAttribute : Attribute
	{
	}
}
