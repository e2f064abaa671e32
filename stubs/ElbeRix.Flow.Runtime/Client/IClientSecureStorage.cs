namespace ElbeRix.Flow.Client
{
	public interface IClientSecureStorage
	{
	}
}
