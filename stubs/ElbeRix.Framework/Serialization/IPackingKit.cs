// Stand-in for the maker's framework: packs objects into a string and unpacks them again.
namespace ElbeRix.Framework.Serialization
{
	public interface IPackingKit
	{
		PackingContext CreatePackingContext();
		string PackAndWrite(ICanBePacked unpacked);
		T ReadAndUnpack<T>(string data);
		/// <summary>
		/// As ReadAndUnpack, handing context to the unpacked objects while they are read.
		/// </summary>
		T ReadAndUnpack<T, TContext>(string data, TContext context);
	}
}
