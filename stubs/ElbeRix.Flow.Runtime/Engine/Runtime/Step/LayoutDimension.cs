namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public enum LayoutDimension
	{
		Two,
		Four,
		One,
	}
}
