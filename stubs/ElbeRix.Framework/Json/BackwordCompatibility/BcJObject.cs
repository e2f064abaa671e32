namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	public class BcJObject
	{
	}
}
