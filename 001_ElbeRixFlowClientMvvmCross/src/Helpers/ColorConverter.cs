/*
 * Maps color names such as RED or BLUE, in any letter case, to fixed ARGB values for display,
 * optionally paler for light variants and shifted for the selected state. The public GetColor and
 * TryGetColor both go through one private method. That method picks the base color, applies
 * HSBColor.ShiftSaturation, and for selected items also applies HSBColor.ShiftBrighness.
 * GetCalendarColor is a separate table with its own values and no shifts.
 */
using System;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
	/// <summary>
	/// Bietet Möglichkeit, Farbnamen in ARGB-Farbe umzuwandeln
	/// </summary>
	public static class ColorConverter
	{

		/// <summary>
		/// Wandelt Farbnamen in ARGB-Farbe um
		/// </summary>
		/// <param name="isSelected">Aufruf für Hover- oder Selected-Modus</param>
		public static ARBGbColor GetColor(bool isSelected, string colorString, bool useLightColor, bool useSuperLightColor)
		{
		    ARBGbColor color;
		    // Always asks for the white default and discards the validity flag, so an unknown name
		    // yields white adjusted by the given flags.
		    GetColor(colorString, isSelected, useLightColor, useSuperLightColor, true, out color);
            return color;
		}

        public static ARBGbColor GetCalendarColor(string colorString)
	    {
	        // Null or unknown names reach the default branch and get a fully transparent color
	        // with alpha 0.
	        switch (colorString?.ToUpper())
	        {
                case "BLUE":
	                return new ARBGbColor(255, 18, 139, 174);
                case "RED":
                    return new ARBGbColor(255, 174, 34, 18);
                case "GREEN":
                    return new ARBGbColor(255, 0, 128, 64);
                case "PURPLE":
                    return new ARBGbColor(255, 139, 18, 174);
                case "YELLOW":
                    return new ARBGbColor(255, 255, 211, 7);
                case "GRAY":
                    return new ARBGbColor(255, 170, 170, 170);
                default:
	                return new ARBGbColor(0, 0, 0, 0);
	        }
	    }

	    /// <returns>False wenn keine gültige Farbe beschrieben ist</returns>
	    public static bool TryGetColor(bool isSelected, string colorString, bool useLightColor, bool useSuperLightColor, bool useWhiteDefault, out ARBGbColor color)
		{
			// Unlike GetColor, lets the caller choose whether an unknown name falls back to white
			// or to transparent.
			return GetColor(colorString, isSelected, useLightColor, useSuperLightColor, useWhiteDefault, out color);
		}

	    private static bool GetColor(string colorString, bool isSelected, bool useLightColor, bool useSuperLightColor, bool useWhiteDefault, out ARBGbColor color)
		{
			var valid = true;

		    switch (colorString?.ToUpper())
			{
                case "RED":
                    color = new ARBGbColor(255, 255, 38, 18);
					break;
				case "GREEN":
					color = new ARBGbColor(255, 67, 214, 0);
					break;
				case "YELLOW":
					color = new ARBGbColor(255, 255, 211, 7);
					break;
				case "BLUE":
					color = new ARBGbColor(255, 24, 167, 234);
					break;
				case "PURPLE":
					color = new ARBGbColor(255, 231, 62, 255);
					break;
				case "GRAY":
					color = new ARBGbColor(255, 168, 168, 168);
					break;
				default:
					// Selected items get white as the fallback even when useWhiteDefault is false,
					// and the fallback still passes through the shifts below.
					color = isSelected || useWhiteDefault ? new ARBGbColor(255, 255, 255, 255) : new ARBGbColor(0, 0, 0, 0);
					valid = false;
					break;
			}

            // Stays zero when neither light flag is set.
            int lightValue = 0;

		    if (useLightColor)
		        lightValue = -100;
            // Checked after the light flag, so when both flags are set -150 wins.
            if (useSuperLightColor)
                lightValue = -150;

            color = HSBColor.ShiftSaturation(color, lightValue);

		    // Runs after the saturation shift, so a selected light color receives both
		    // adjustments.
		    if (isSelected)
			{
				color = HSBColor.ShiftBrighness(color, -20f);
			}

			color = new ARBGbColor(color.A, color.R, color.G, color.B);
			return valid;
		}
	}
}
