namespace ElbeRix.Framework.Serialization.Reflection
{
	public class ReflectionTypeResolver
	{
		public static ReflectionTypeResolver Instance { get; set; }
	}
}
