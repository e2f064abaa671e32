namespace ElbeRix.Framework.Predefined
{
	public static class Constant
	{
		public static List<string> ColorHexCodes { get; set; }
	}
}
