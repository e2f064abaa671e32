namespace ElbeRix.Framework.Serialization.Reflection
{
	public class ReflectionFormatter
	{
		public ReflectionFormatter(Assembly assembly1, Assembly assembly2, Assembly assembly3) { }
		public ReflectionFormatter() { }
	}
}
