/*
 * Describes a color theme: an identifier, a name, a palette of hex color strings, separate colors
 * for header, banner and button, and flags for whether it is active or the default.
 */
using System;
using System.Collections.Generic;
using ElbeRix.Framework.Predefined;

namespace ElbeRix.Flow.Communication.DC.Administration.Branding
{
    public class SharedTheme
    {
        public SharedTheme()
        {
            ColorHexCodes = new List<String>();
        }

        public Guid Identifier { get; set; }
        public String Name { get; set; }
        public List<String> ColorHexCodes { get; set; }
        public String ColorHexCodeHeader { get; set; }
        public String ColorHexCodeBanner { get; set; }
        public String ColorHexCodeButton { get; set; }
        public Boolean IsActive { get; set; }
        public Boolean IsDefault { get; set; }
        /// <summary>
        /// One static instance shared by every caller, so changes made through its setters are seen
        /// everywhere; its palette comes from Constant.ColorHexCodes.
        /// </summary>
        public static SharedTheme DefaultTheme = new SharedTheme()
        {
            Name = "Default theme",
            ColorHexCodes = Constant.ColorHexCodes,
            ColorHexCodeBanner = "#FFFFFF",
            ColorHexCodeHeader = "#666666",
            ColorHexCodeButton = "#00AAE5",
            Identifier = Guid.Parse("632BA2D6-B6E0-4FE9-B7D9-0DBA94EAD6D9"),
            IsActive = true,
            IsDefault = true
        };
    }
}
