namespace ElbeRix.Framework.Diagnostic
{
	public static class RootTimeMeasurement
	{
		public static Task Measure(Func<object, Task> value) { throw new NotImplementedException(); }
	}
}
