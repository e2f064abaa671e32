/*
 * Checks the extension rules on the shared contract types with xUnit facts: theme colours and the
 * logo's stored name, editor locks and version numbers, version file names and prerequisite
 * unions, menu queries, login schemes, group names and per-task pricing. Each fact builds its
 * small objects inline and asserts on what the extensions return, so no state or call order links
 * the facts. Null receivers are used on purpose, to show that the extensions give a default for a
 * missing object rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElbeRix.Flow.Communication;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Administration.Branding;
using ElbeRix.Flow.Communication.DC.ApplicationPackageConfiguration;
using ElbeRix.Flow.Communication.DC.Authentication;
using ElbeRix.Flow.Communication.DC.Extensions;
using ElbeRix.Flow.Communication.DC.MenuConfiguration;
using ElbeRix.Flow.Communication.DC.WorkflowAdministration;
using ElbeRix.Framework.Predefined;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Dc
{
    // J5 theme colours, J8 versions and locks, J9 menu queries, J10 login schemer, J11 small conversions.
    public class ContractRulesTests
    {
        [Fact]
        public void ThemeColoursComeFromTheBannerAndThePalette()
        {
            byte[] rgb = null;
            // The callback gets each hex pair as a byte: 1A is 26, 2B is 43 and 3C is 60, and the
            // first assert compares them in that order.
            new SharedTheme { ColorHexCodeBanner = "#1A2B3C" }.BannerHexCodeAsRgb((r, g, b) => rgb = new[] { r, g, b });
            var theme = SharedTheme.DefaultTheme;

            Assert.Equal(new byte[] { 26, 43, 60 }, rgb);
            // Same, not Equal: the default theme holds the palette array itself rather than a copy
            // of it.
            Assert.Same(Constant.ColorHexCodes, theme.ColorHexCodes);
            Assert.Equal(Constant.ColorHexCodes[2], theme.HexCodeForIndexOrFirstOrEmpty(2));
            // An index past the end of the palette falls back to the first entry, while the
            // OrEmpty variant on the next line gives an empty string for a negative index.
            Assert.Equal(Constant.ColorHexCodes[0], theme.HexCodeForIndexOrFirstOrEmpty(99));
            Assert.Equal("", theme.HexCodeForIndexOrEmpty(-1));
            Assert.Equal(4, theme.IndexForHexCodeOrDefault(Constant.ColorHexCodes[4], -1));
            // A code that is not in the palette returns the supplied default instead of an index.
            Assert.Equal(-1, theme.IndexForHexCodeOrDefault("#nope", -1));
            // The stored logo name keeps only the ".png" extension from FileName and uses the
            // fixed identifier expected here in place of the base name.
            Assert.Equal("40013c5e-7638-47e5-8f9b-9c8697378a2e.png", new SharedLogo { FileName = "logo.png" }.FileServerName);
        }

        [Fact]
        public void MissingColoursGiveNothingAndBadOnesThrow()
        {
            var called = false;
            // The text "null" and a null theme both count as having no banner colour, so the
            // callback never runs.
            new SharedTheme { ColorHexCodeBanner = "null" }.BannerHexCodeAsRgb((r, g, b) => called = true);
            ((SharedTheme)null).BannerHexCodeAsRgb((r, g, b) => called = true);

            Assert.False(called);
            // A freshly constructed theme gives an empty string even for index 0.
            Assert.Equal("", new SharedTheme().HexCodeForIndexOrFirstOrEmpty(0));
            Assert.Equal(7, ((SharedTheme)null).IndexForHexCodeOrDefault("#FFFFFF", 7));
            // Invalid hex digits are not swallowed: parsing the banner throws FormatException.
            Assert.Throws<FormatException>(() => new SharedTheme { ColorHexCodeBanner = "#GG0000" }.BannerHexCodeAsRgb((r, g, b) => { }));
        }

        [Fact]
        public void LocksAndVersionsFollowTheEditorAndTheState()
        {
            // The editor is stored as "Ann", and the lookups below ignore case, so "ann" and "ANN"
            // both count as that editor.
            var locked = new SharedFlowServerObject(Guid.NewGuid(), "Orders", Guid.Empty, default(ServerObjectType)) { CurrentEditor = "Ann" };
            var version = new SharedFlowServerObjectVersion { VersionNumber = 4, State = ServerObjectVersionState.Acquired };

            // The editor's own lock is not another user's lock, so the result is null; for bob it
            // returns the editor's name as stored.
            Assert.Null(locked.LockedByOtherUserOrNull("ann"));
            Assert.Equal("Ann", locked.LockedByOtherUserOrNull("bob"));
            Assert.True(locked.IsLockedByOtherUser("bob"));
            Assert.True(locked.IsLockedByUser("ANN"));
            // An empty user name never matches the editor.
            Assert.False(locked.IsLockedByUser(""));
            Assert.True(locked.IsLocked());
            Assert.False(((SharedFlowServerObject)null).IsLocked());
            // Acquired does not count as committed, but Published, set further down, does.
            Assert.False(version.IsCommitted());
            Assert.False(((SharedFlowServerObjectVersion)null).IsCommitted());
            version.State = ServerObjectVersionState.Published;
            Assert.True(version.IsCommitted());
            // The next number is one past the current one, 4 + 1 = 5; with no version at all it
            // starts at 1.
            Assert.Equal(5, version.NextVersionNumber());
            Assert.Equal(1, ((SharedFlowServerObjectVersion)null).NextVersionNumber());
        }

        [Fact]
        public void VersionFilesAreNamedByShortGuidAndPrerequisitesUnite()
        {
            // The union starts from Empty and merges each list without repeats, keeping the order
            // first seen: A, B, then C from the second set.
            var union = SharedFlowServerVersionPrerequisites.Empty()
                .Union(new SharedFlowServerVersionPrerequisites(new[] { "A", "B" }, new[] { "p" }, new string[0]))
                .Union(new SharedFlowServerVersionPrerequisites(new[] { "B", "C" }, new[] { "p" }, new[] { "Org" }));

            // The name is 22 characters of letters, digits, underscore or hyphen made from the
            // Guid, followed by .fso.
            Assert.Matches("^[A-Za-z0-9_-]{22}\\.fso$", Guid.NewGuid().FlowServerObjectVersionFileName());
            Assert.Equal(new[] { "A", "B", "C" }, union.Connectors);
            Assert.Equal(new[] { "p" }, union.CustomProperties);
            Assert.Equal(new[] { "Org" }, union.RoleTrees);
        }

        [Fact]
        public void MenuQueriesCollectItemsAndWorkflowIdentities()
        {
            // The inbox sieves name second and then first, and first also belongs to the root
            // item, so the identities query has to drop the repeat to give first and then second.
            Guid first = Guid.NewGuid(), second = Guid.NewGuid(), inbox = Guid.NewGuid();
            var inboxItem = new SharedMenuItem
            {
                InboxOrNull = new SharedInboxConfiguration
                {
                    Identifier = inbox,
                    Sieves = new List<SharedInboxWorkflowSieve> { new SharedInboxWorkflowSieve { WorkflowIdentity = second }, new SharedInboxWorkflowSieve { WorkflowIdentity = first } }
                }
            };
            var menu = new SharedMenuConfiguration
            {
                RootItems = new List<SharedMenuItem> { new SharedMenuItem { WorkflowHeaderOrNull = new SharedWorkflowHeader { Identity = first } } },
                Categories = new List<SharedMenuCategory> { new SharedMenuCategory { Items = new List<SharedMenuItem> { inboxItem } } }
            };

            // AllItems walks the root items and the category items, which gives two here; one of
            // them has a workflow header and the other an inbox.
            Assert.Equal(2, menu.AllItems().Count());
            Assert.Single(menu.AllWorkflowItems());
            Assert.Same(inboxItem, menu.AllInboxItems().Single());
            Assert.Equal(new[] { first, second }, menu.AllWorkflowIdentities());
            // A designer item built from an inbox configuration takes that inbox's Identifier as
            // its ItemIdentifier.
            Assert.Equal(inbox, new SharedDesignerMenuItem { InboxConfigurationOrNull = inboxItem.InboxOrNull }.ItemIdentifier);
        }

        [Fact]
        public void LoginsAreSchemedWithOrWithoutTheDomain()
        {
            // The space becomes an underscore and the result is upper-cased; false drops
            // everything from the @ onward.
            Assert.Equal("JOHN_SMITH@CONTOSO.COM", "John Smith@contoso.com".GetSchemedUserLogin(true));
            Assert.Equal("JOHN_SMITH", "John Smith@contoso.com".GetSchemedUserLogin(false));
            Assert.Equal("ANN", UserLoginSchemer.GetSchemedUserLogin("ann", false));
            // FriendlyName takes the value of the leading CN= part, and a name without that prefix
            // is returned unchanged.
            Assert.Equal("Sales", new SharedActiveDirectoryGroups { DistinguishedName = "CN=Sales,OU=Groups,DC=corp" }.FriendlyName);
            Assert.Equal("Sales", new SharedActiveDirectoryGroups { DistinguishedName = "Sales" }.FriendlyName);
        }

        [Fact]
        public void GuestLoginsGetTheirHomeAddressBack()
        {
            // A guest login carries the home address before #EXT#, with its last underscore
            // standing for the @; the schemer restores that address and drops the tenant part.
            const string guest = "john_doe_contoso.com#EXT#@tenant.onmicrosoft.com";

            Assert.Equal("JOHN_DOE@CONTOSO.COM", guest.GetSchemedUserLogin(true));
            Assert.Equal("JOHN_DOE", guest.GetSchemedUserLogin(false));
        }

        [Fact]
        public void OnlyTransactionAndPublicUsersPayPerTask()
        {
            // Enum.GetValues lists every user type, so the filter shows that exactly these two pay
            // per task, in enum order.
            Assert.Equal(new[] { SharedUserType.TransactionUser, SharedUserType.PublicUser },
                Enum.GetValues<SharedUserType>().Where(t => t.ShouldPayPerTask()));
        }
    }
}
