namespace ElbeRix.Framework.Serialization
{
	public interface IPackingKit
	{
		PackingContext CreatePackingContext();
		string PackAndWrite(ICanBePacked unpacked);
		T ReadAndUnpack<T>(string data);
		T1 ReadAndUnpack<T1, TContext>(string data, TContext context);
	}
}
