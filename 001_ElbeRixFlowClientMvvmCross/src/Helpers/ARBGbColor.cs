/*
 * An immutable color whose alpha, red, green and blue channels are set once through the
 * constructor, with ColorConverter building one of these for each named color.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
	/// <summary>
	/// ARGB-Color
	/// </summary>
	public class ARBGbColor
	{
		/// <summary>
		/// Erstellt Neue ARGB-Farbe
		/// </summary>
		/// <param name="a">Alpha - Transparenz (0-255)</param>
		/// <param name="r">Rot-Anteil (0-255)</param>
		/// <param name="g">Grün-Anteil (0-255)</param>
		/// <param name="b">Blau-Anteil (0-255)</param>
		public ARBGbColor(byte a, byte r, byte g, byte b)
		{
			A = a;
			R = r;
			G = g;
			B = b;
		}

	    /// <summary>
	    /// Alpha - Transparenz (0-255)
	    /// </summary>
	    public byte A { get; }

	    /// <summary>
	    /// Read-only like A, and the byte type keeps each channel within 0 to 255.
	    /// </summary>
	    public byte R { get;
			}
	    public byte B { get; }
	    public byte G { get; }
    }
}
