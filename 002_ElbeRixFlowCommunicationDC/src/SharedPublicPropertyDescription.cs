/*
 * Describes a public property by variable name, multilingual display name and value type.
 */
namespace ElbeRix.Flow.Communication.DC
{
	public class SharedPublicPropertyDescription
	{
		public string VariableName { get; set; }
		public SharedMultilanguageString DisplayName { get; set; }
		public SharedValueType ValueType { get; set; }
	}
}
