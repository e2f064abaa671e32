namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	public interface IBcSerializable
	{
	}
}
