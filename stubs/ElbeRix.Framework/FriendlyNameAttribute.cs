// Stand-in for the maker's framework: the display name of a property or an enum value.
namespace ElbeRix.Framework
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class FriendlyNameAttribute : Attribute
	{
		public FriendlyNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
