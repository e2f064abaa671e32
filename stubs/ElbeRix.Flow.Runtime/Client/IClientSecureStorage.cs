// Stand-in for the maker's client runtime: the platform's secure store (keychain) for tokens.
namespace ElbeRix.Flow.Client
{
	public interface IClientSecureStorage
	{
		void Write(string key, string value);

		/// <summary>The value written under the key, or null.</summary>
		string ReadOrNull(string key);

		void Delete(string key);
	}
}
