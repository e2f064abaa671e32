// Stand-in for the maker's workflow engine: a value of a job (an item's output, a start value).
namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public abstract class Trinket
	{
		/// <summary>The value as text, invariant; what items are filled with.</summary>
		public abstract override string ToString();
	}
}
