/*
 * Shifts the saturation or the brightness of an ARBGbColor in the HSB model, where the hue runs
 * from 0 to 360 and saturation and brightness from 0 to 255. A shifted value is clamped to that
 * range, and alpha is kept.
 */
using System;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
	public static class HSBColor
	{
		/// <summary>
		/// Saturation is recomputed from the channels, shifted and clamped, then converted back
		/// with hue and brightness kept: pure red (255,0,0) has saturation 255, so a shift of -255
		/// gives 0 and all channels become 255.
		/// </summary>
		public static ARBGbColor ShiftSaturation(ARBGbColor color, int shift)
		{
			float hue, saturation, brightness;
			ToHsb(color, out hue, out saturation, out brightness);
			return FromHsb(color.A, hue, Clamp(saturation + shift), brightness);
		}

		/// <summary>
		/// Brightness is the largest channel, so (200,100,0) has brightness 200, hue 30 and
		/// saturation 255; a shift of -55 gives (145,72,0).
		/// </summary>
		public static ARBGbColor ShiftBrighness(ARBGbColor color, float shift)
		{
			float hue, saturation, brightness;
			ToHsb(color, out hue, out saturation, out brightness);
			return FromHsb(color.A, hue, saturation, Clamp(brightness + shift));
		}

		private static float Clamp(float value)
		{
			return Math.Max(0f, Math.Min(255f, value));
		}

		private static void ToHsb(ARBGbColor color, out float hue, out float saturation, out float brightness)
		{
			float r = color.R, g = color.G, b = color.B;
			var max = Math.Max(r, Math.Max(g, b));
			var delta = max - Math.Min(r, Math.Min(g, b));

			brightness = max;
			// Black (max 0) gets saturation 0, which also avoids dividing by zero.
			saturation = max == 0 ? 0 : delta / max * 255f;
			if (delta == 0)
				hue = 0;
			else if (max == r)
				hue = (60f * (g - b) / delta + 360f) % 360f;
			else if (max == g)
				hue = 60f * (b - r) / delta + 120f;
			else
				hue = 60f * (r - g) / delta + 240f;
		}

		private static ARBGbColor FromHsb(byte alpha, float hue, float saturation, float brightness)
		{
			var s = saturation / 255f;
			var sector = hue / 60f;
			var f = sector - (float)Math.Floor(sector);
			var p = ToByte(brightness * (1 - s));
			var q = ToByte(brightness * (1 - f * s));
			var t = ToByte(brightness * (1 - (1 - f) * s));
			var v = ToByte(brightness);

			// The modulo maps a sector of 6 back to case 0.
			switch ((int)Math.Floor(sector) % 6)
			{
				case 0: return new ARBGbColor(alpha, v, t, p);
				case 1: return new ARBGbColor(alpha, q, v, p);
				case 2: return new ARBGbColor(alpha, p, v, t);
				case 3: return new ARBGbColor(alpha, p, q, v);
				case 4: return new ARBGbColor(alpha, t, p, v);
				default: return new ARBGbColor(alpha, v, p, q);
			}
		}

		private static byte ToByte(float value)
		{
			// Math.Round rounds halves to even, so 72.5 becomes 72.
			return (byte)Math.Round(value);
		}
	}
}
