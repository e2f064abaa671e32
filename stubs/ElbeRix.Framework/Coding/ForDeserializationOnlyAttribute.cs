namespace ElbeRix.Coding
{
	public class ForDeserializationOnlyAttribute : Attribute
	{
	}
}
