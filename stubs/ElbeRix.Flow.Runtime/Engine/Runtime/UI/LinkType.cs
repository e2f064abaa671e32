namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public enum LinkType
	{
		Web,
	}
}
