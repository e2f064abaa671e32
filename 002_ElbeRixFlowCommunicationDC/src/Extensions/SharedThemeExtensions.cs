using ElbeRix.Flow.Communication.DC.Administration.Branding;
using System;
using System.Linq;
using ElbeRix.Framework.Predefined;

namespace ElbeRix.Flow.Communication.DC.Extensions
{
    public static class SharedThemeExtensions
    {
        public static void BannerHexCodeAsRgb(this SharedTheme theme, Action<byte,byte,byte> rgbAction)
        {
            var hex = theme?.ColorHexCodeBanner?.Replace("#", string.Empty);
            // The literal text "null" is treated like a missing colour, and no callback is made.
            if (hex == null || hex == string.Empty || hex == "null") return;

            // Zeros are appended after the digits, so "F0" becomes "F00000" and is read as red
            // 0xF0. Anything past six digits is ignored, so the alpha in "RRGGBBAA" is dropped.
            // Non-hex text throws.
            hex = "000000".Insert(0, hex);
            var red = (byte)Convert.ToUInt32(hex.Substring(0, 2), 16);
            var green = (byte)Convert.ToUInt32(hex.Substring(2, 2), 16);
            var blue = (byte)Convert.ToUInt32(hex.Substring(4, 2), 16);

            rgbAction.Invoke(red, green, blue);
        }

        /// <summary>
        /// Retrieves the color HexCode from the SharedTheme for an Index (defined in Constants). Defaults to first. 
        /// </summary>
        public static string HexCodeForIndexOrFirstOrEmpty(this SharedTheme sharedTheme, int index)
        {
            return HexCodeForIndexOrDefault(sharedTheme, index, true);
        }

        /// <summary>
        /// Retrieves the color-HexCode from the SharedTheme for an Index (defined in Constants). Defaults to empty.
        /// </summary>
        public static string HexCodeForIndexOrEmpty(this SharedTheme sharedTheme, int index)
        {
            return HexCodeForIndexOrDefault(sharedTheme, index, false);
        }

        /// <summary>
        /// Retrieves the Index of a color-HexCode in the SharedTheme. Defaults to the given default index.
        /// </summary>
        public static int IndexForHexCodeOrDefault(this SharedTheme sharedTheme, string hexCode, int defaultIndex)
        {
            if (sharedTheme == null) return defaultIndex;

            // This throws if ColorHexCodes is null. The match is exact and case-sensitive,
            // including any "#".
            var index = sharedTheme.ColorHexCodes.IndexOf(hexCode);
            return index > -1 ? index : defaultIndex;
        }

        /// <summary>
        /// An empty or missing palette always gives empty, whatever firstAsDefault is.
        /// </summary>
        private static string HexCodeForIndexOrDefault(SharedTheme sharedTheme, int index, bool firstAsDefault)
        {
            var myHexCodes = sharedTheme?.ColorHexCodes;
            if(myHexCodes == null || myHexCodes.Count == 0)
            {
                return string.Empty;
            }

            if(index < 0 || index >= myHexCodes.Count)
            {
                if (!firstAsDefault)
                    return string.Empty;

                return myHexCodes[0];
            }
            
            return myHexCodes[index];
        }
    }
}
