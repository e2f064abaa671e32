// Stand-in for the maker's framework: tells an editor whether a text property takes several lines.
namespace ElbeRix.Framework.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public class MultilineAttribute : Attribute
	{
		public MultilineAttribute(bool isMultiline)
		{
			IsMultiline = isMultiline;
		}

		public bool IsMultiline { get; }
	}
}
