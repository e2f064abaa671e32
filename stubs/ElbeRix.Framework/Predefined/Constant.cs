// Stand-in for the maker's framework: predefined values, here the palette of application colours.
namespace ElbeRix.Framework.Predefined
{
	public static class Constant
	{
		/// <summary>
		/// The palette that applications pick their colour from by index.
		/// </summary>
		public static List<string> ColorHexCodes { get; } = new List<string>
		{
			"#00AAE5", "#666666", "#E53935", "#FB8C00", "#FDD835", "#43A047",
			"#00897B", "#1E88E5", "#3949AB", "#8E24AA", "#D81B60", "#6D4C41",
		};
	}
}
