// Stand-in for the maker's framework: tells an editor whether a property is read-only (name as used).
namespace ElbeRix.Framework.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public class ReadOnlyAtrributeAttribute : Attribute
	{
		public ReadOnlyAtrributeAttribute(bool isReadOnly)
		{
			IsReadOnly = isReadOnly;
		}

		public bool IsReadOnly { get; }
	}
}
