/*
 * Lightens or darkens a #RRGGBB color string by moving each channel toward white or toward black,
 * and returns the result in the same format. GetFromHex reads the three channel pairs and supplies
 * white for a null or empty string.
 */
using System;
using System.Text.RegularExpressions;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
	/// <summary>
	/// Farbeberechnungen
	/// </summary>
	public static class ColorCalculations
	{
		/// <summary>
		/// Ändert die Helligkeit der Farbe
		/// </summary>
		/// <remarks>
		///		>0 für helle Farben
		///		using value = 0.8 --> increased brightness (lighter)
		///		using value = -0.8 --> decreased brightness (darker)
		/// </remarks>
		public static string ChangeColorBrightness(this string hexColor, float correctionFactor)
		{
			float red, green, blue;

			GetFromHex(hexColor, out red, out green, out blue);

			// Negative factors scale toward black: -0.5 turns red 0x33 (51) into 51 * 0.5 = 25.5,
			// truncated to 25, which is 0x19.
			if (correctionFactor < 0)
			{
				correctionFactor = 1 + correctionFactor;
				red *= correctionFactor;
				green *= correctionFactor;
				blue *= correctionFactor;
			}
			else
			{
				// Non-negative factors cover that fraction of the remaining distance to 255: 0.5
				// turns 51 into (255 - 51) * 0.5 + 51 = 153, which is 0x99, and a factor of 0
				// leaves the color unchanged.
				red = (255 - red) * correctionFactor + red;
				green = (255 - green) * correctionFactor + green;
				blue = (255 - blue) * correctionFactor + blue;
			}

			return string.Format("#{0:X2}{1:X2}{2:X2}", (int)red, (int)green, (int)blue);
		}

		/// <summary>
		/// Gibt RGB der Farbe im Hexcode zurück
		/// </summary>
		private static void GetFromHex(string hexString, out float red, out float green, out float blue)
		{
			if (string.IsNullOrEmpty(hexString))
			{
				red = 255;
				green = 255;
				blue = 255;
				return;
			}

			// A string that fails this pattern raises ArgumentException, and the substrings below
			// read two digits each from positions 1, 3 and 5.
			var hexRegex = new Regex(@"[#]([0-9]|[a-f]|[A-F]){6}\b");

			if (!hexRegex.IsMatch(hexString))
				throw new ArgumentException();

			red = int.Parse(hexString.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
			green = int.Parse(hexString.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
			blue = int.Parse(hexString.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
		}
	}
}
