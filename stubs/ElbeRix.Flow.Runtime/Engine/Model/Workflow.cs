namespace ElbeRix.Flow.Engine.Model
{
	public class Workflow
	{
	}
}
