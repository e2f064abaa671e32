namespace ElbeRix.Flow.Engine.Runtime.Data
{
	public class Trinket
	{
	}
}
