/*
 * Checks multilanguage strings and stored metadata: the semicolon-separated simple string form
 * with its language lookups and fallbacks, filtering to a list of languages, and application
 * metadata kept in a string dictionary, covering short names, colour indexes, the monitoring flag
 * and package values. Null receivers and missing dictionaries stand for absent data and give
 * defaults instead of errors, while malformed stored values throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration;
using ElbeRix.Flow.Communication.DC.Extensions;
using ElbeRix.Flow.Communication.DC.WorkflowAdministration;
using ElbeRix.Framework.Predefined;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Dc
{
    // J2: multilanguage strings; J3: application and server-object metadata.
    public class MultilanguageAndMetaDataTests
    {
        [Fact]
        public void SimpleStringRoundTripsAndLookupsFallBack()
        {
            var text = new SharedMultilanguageString("en", "Hello; world");
            text.Translations.Add(new SharedTranslation { LanguageCode = "de", Value = "Hallo" });

            var read = text.ToSimpleString().FromSimpleString();

            Assert.Equal("en;Hello\u2600 world;de;Hallo", text.ToSimpleString());
            Assert.Equal("Hallo", read.LanguageOrEmptyValue("de"));
            Assert.Equal("", read.LanguageOrEmptyValue("fr"));
            // With no French entry, the OrFirst lookup falls back to the first translation.
            Assert.Equal("Hello; world", read.LanguageOrFirstOrEmptyValue("fr"));
            Assert.Equal("x", read.LanguageOrDefaultValue("fr", "x"));
        }

        [Fact]
        public void MissingTranslationsGiveTheDefaultAndAnOddPartGetsAnEmptyValue()
        {
            Assert.Equal("x", ((SharedMultilanguageString)null).LanguageOrFirstOrDefaultValue("en", "x"));
            Assert.Equal("x", new SharedMultilanguageString().LanguageOrFirstOrDefaultValue("en", "x"));
            // An entry with an empty value counts as missing, so the default is returned.
            Assert.Equal("x", new SharedMultilanguageString("de", "").LanguageOrFirstOrDefaultValue("en", "x"));

            // The trailing language code has no value after it, so it gets an empty value rather
            // than being dropped or left null.
            var read = "en;Hi;de".FromSimpleString();
            Assert.Equal("", read.LanguageOrNullValue("de"));
        }

        [Fact]
        public void FilterAndExtendKeepsOnlyTheGivenLanguagesIgnoringCase()
        {
            var text = new SharedMultilanguageString("EN", "Hi");
            text.Translations.Add(new SharedTranslation { LanguageCode = "fr", Value = "Salut" });

            text.FilterAndExtendWithLanguages(new[] { "en", "de" });
            // Null leaves the list as it is; the first call kept EN because codes match ignoring
            // case, dropped fr, and added de with a null value.
            text.FilterAndExtendWithLanguages(null);

            Assert.Equal(new[] { "EN", "de" }, text.Translations.ConvertAll(t => t.LanguageCode));
            Assert.Null(text.LanguageOrNullValue("de"));
        }

        [Fact]
        public void DefaultShortNameIsTheNamesAcronym()
        {
            // The short name is the upper-cased first letter of each word: order handling app
            // gives OHA.
            Assert.Equal("OHA", new SharedFlowServerObjectMetaData { Name = "order handling app" }.GetDefaultApplicationShortName());
        }

        [Fact]
        public void MissingMetaDataGivesDefaultsAndJunkThrows()
        {
            var noDictionary = new SharedFlowServerObjectMetaData { ApplicationMetaData = null };
            // With no dictionary the setters do nothing, and the getters then return null or 0.
            noDictionary.SetApplicationShortName("X");
            noDictionary.SetApplicationCreatedDate();

            Assert.Null(noDictionary.GetApplicationShortNameOrNull());
            Assert.Equal(0, noDictionary.GetBackgroundColorIndex());
            // With no name, or with no metadata object at all, the short name is APP.
            Assert.Equal("APP", new SharedFlowServerObjectMetaData().GetDefaultApplicationShortName());
            Assert.Equal("APP", ((SharedFlowServerObjectMetaData)null).GetDefaultApplicationShortName());

            var junk = new SharedFlowServerObjectMetaData();
            junk.ApplicationMetaData[ApplicationMetaDataKeys.PARTICIPATE_IN_MONITORING] = "yes";
            // "yes" is not accepted as a stored boolean, so reading the monitoring flag throws
            // FormatException.
            Assert.Throws<FormatException>(() => junk.GetShouldParticipateInMonitoring());
        }

        [Fact]
        public void LegacyBackgroundColorBecomesAPaletteIndexOnce()
        {
            var metaData = new SharedFlowServerObjectMetaData();
            metaData.ApplicationMetaData["BackgroundColor"] = Constant.ColorHexCodes[3];

            // The first call turns the legacy colour into palette index 3 and removes the key; the
            // colour written afterwards does not replace the index already set.
            metaData.ReplaceColorWithColorIndex();
            metaData.ApplicationMetaData["BackgroundColor"] = Constant.ColorHexCodes[5];
            metaData.ReplaceColorWithColorIndex();

            Assert.Equal(3, metaData.GetBackgroundColorIndex());

            var unknown = new SharedFlowServerObjectMetaData();
            unknown.ApplicationMetaData["BackgroundColor"] = "pink";
            // A colour outside the palette leaves index 0, and the key is still removed.
            unknown.ReplaceColorWithColorIndex();
            Assert.Equal(0, unknown.GetBackgroundColorIndex());
            Assert.False(unknown.ApplicationMetaData.ContainsKey("BackgroundColor"));
        }

        [Fact]
        public void PackageMetaDataValueIsZeroWhenMissingAndEmptyWithoutMetaData()
        {
            var metaData = new SharedApplicationPackageMetaData("ann", new DateTime(2024, 3, 5), "test", "6.12", "icon");

            // An unknown key reads as "0", while a null metadata object gives an empty string.
            Assert.Equal("0", metaData.GetMetaDataValue("Unknown"));
            Assert.Equal("", ((SharedApplicationPackageMetaData)null).GetMetaDataValue("CreatedByUser"));
        }
    }
}
