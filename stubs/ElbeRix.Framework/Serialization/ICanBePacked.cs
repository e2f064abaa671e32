namespace ElbeRix.Framework.Serialization
{
	public interface ICanBePacked
	{
	}
}
