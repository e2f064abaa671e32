namespace ElbeRix.Framework.Serialization
{
	public class PackingContext
	{
		public string PackAndWrite(ICanBePacked unpacked) { throw new NotImplementedException(); }
		public void Push(IPackingKit kit) { throw new NotImplementedException(); }
		public TUnpacked ReadAndUnpack<TUnpacked>(string data) where TUnpacked : class { throw new NotImplementedException(); }
	}
}
