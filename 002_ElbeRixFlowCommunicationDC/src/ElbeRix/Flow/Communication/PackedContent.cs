/*
 * Wraps a packed payload as a string so messages can carry any packable object and unpack it when
 * needed. The non-generic class stores the string and unpacks it to a type chosen at each call.
 * The generic subclass fixes that type, builds instances by packing an object through a kit or a
 * packing context, and adds unpack overloads that pass through to the base or to the kit.
 */
using ElbeRix.Framework.Serialization;

namespace ElbeRix.Flow.Communication
{
	public class PackedContent
	{
		public string Data { get; set; }

		public PackedContent()
		{
		}

		public PackedContent(string data)
		{
			Data = data;
		}

		public TUnpacked Unpack<TUnpacked>(PackingContext pc) where TUnpacked : class
		{
			return pc.ReadAndUnpack<TUnpacked>(Data);
		}

		public TUnpacked Unpack<TUnpacked>(IPackingKit kit) where TUnpacked : class
		{
			return kit.ReadAndUnpack<TUnpacked>(Data);
		}
	}

	public class PackedContent<TUnpacked> : PackedContent where TUnpacked : class
	{
		/// <summary>
		/// The cast to ICanBePacked is checked at run time, because TUnpacked is only constrained
		/// to class, so an object that does not implement it throws InvalidCastException.
		/// </summary>
		public static PackedContent<TUnpacked> Create(TUnpacked unpacked, IPackingKit kit)
		{
			return new PackedContent<TUnpacked>
			{
				Data = kit.PackAndWrite((ICanBePacked)unpacked)
			};
		}

		public static PackedContent<TUnpacked> Create(TUnpacked unpacked, PackingContext context)
		{
			return new PackedContent<TUnpacked>
			{
				Data = context.PackAndWrite((ICanBePacked)unpacked)
			};
		}

		public static PackedContent<TUnpacked> Create(string data)
		{
			return new PackedContent<TUnpacked>
			{
				Data = data
			};
		}

		public TUnpacked Unpack(PackingContext pc)
		{
			return base.Unpack<TUnpacked>(pc);
		}

		public TUnpacked Unpack(IPackingKit kit)
		{
			return base.Unpack<TUnpacked>(kit);
		}

		public TUnpacked Unpack<TContext>(IPackingKit kit, TContext context)
		{
			return kit.ReadAndUnpack<TUnpacked, TContext>(Data, context);
		}

		/// <summary>
		/// Order matters here: the kit is pushed onto a fresh context before contextAction runs, so
		/// the callback sees a context that already holds the kit and can add to it before the data
		/// is read.
		/// </summary>
		public TUnpacked Unpack(IPackingKit kit, System.Action<PackingContext> contextAction)
		{
			var context = kit.CreatePackingContext();
			context.Push(kit);
			contextAction(context);
			return context.ReadAndUnpack<TUnpacked>(Data);
		}
	}
}
