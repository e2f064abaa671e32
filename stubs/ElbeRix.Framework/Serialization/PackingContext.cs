// Stand-in for the maker's framework: a stack of packing kits; the one pushed last does the work.
namespace ElbeRix.Framework.Serialization
{
	public class PackingContext
	{
		private readonly Stack<IPackingKit> kits = new Stack<IPackingKit>();

		public void Push(IPackingKit kit)
		{
			kits.Push(kit);
		}

		public string PackAndWrite(ICanBePacked unpacked)
		{
			return Kit.PackAndWrite(unpacked);
		}

		public TUnpacked ReadAndUnpack<TUnpacked>(string data) where TUnpacked : class
		{
			return Kit.ReadAndUnpack<TUnpacked>(data);
		}

		private IPackingKit Kit => kits.Count > 0 ? kits.Peek() : throw new InvalidOperationException("No packing kit has been pushed.");
	}
}
