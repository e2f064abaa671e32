namespace ElbeRix.Framework.Storage
{
	public interface IPersistentStorage
	{
	}
}
