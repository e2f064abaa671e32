// Stand-in for the maker's framework: marks a type or method as part of application packages.
namespace ElbeRix.Framework.Attributes
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public class ApplicationPackageAttribute : Attribute
	{
	}
}
