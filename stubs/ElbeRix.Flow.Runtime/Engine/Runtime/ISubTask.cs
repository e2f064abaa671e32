namespace ElbeRix.Flow.Engine.Runtime
{
	public interface ISubTask
	{
	}
}
