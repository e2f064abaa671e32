/*
 * Each test starts its own TestProgram, signs in as anna and drives the client through the same
 * script of commands a user would trigger. OpenInbox brings up the inbox from the Home menu, and
 * the tests then read its Items directly to check taking by another user, sort orders, the
 * calendar filter, search and refreshing. Ben's taking of an execution goes straight to the
 * server, so the client only learns of it after a reload.
 */
using System;
using System.Linq;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Home;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    /// <summary>Issue 9: the inbox (J33-J37).</summary>
    [Collection("Program")]
    public class Issue9InboxTests
    {
        /// <summary>
        /// Under the default order this execution is the first inbox item, "Check delivery 4711",
        /// which is why the tests check Items[0] after Ben takes it.
        /// </summary>
        private const string Delivery = "c0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// The first uncategorized item of the first menu is the inbox; waiting for it makes it the
        /// current screen, so later paths such as Items[1] are resolved against it.
        /// </summary>
        private static InboxViewModel OpenInbox(TestProgram program)
        {
            program.Do("run ItemSelectedCommand Menu.Menus[0].UncategorizedItems[0]");
            return program.WaitFor<InboxViewModel>();
        }

        /// <summary>
        /// Headers are turned into "-" so the expected arrays show where the date headers fall,
        /// e.g. newest first gives "-", "Inspect machine M12", "-", "Check delivery 4711".
        /// </summary>
        private static string[] Titles(InboxViewModel inbox) => inbox.Items.Select(i => i is InboxHeaderViewModel ? "-" : i.Title).ToArray();

        // J33: an inbox item opens its execution; one another user took is disabled.
        [Fact]
        public void AnInboxItemOpensItsExecutionUnlessTakenByAnother()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                Issue9.BenTakes(program, Delivery);
                // Without the reload the client would not know of Ben's take; "no" answers the
                // expired offline data question the reload asks.
                program.Do("run ReloadMenusAndExecutionsCommand", "answer no", "wait");
                var inbox = OpenInbox(program);
                Assert.True(((InboxExecutionViewModel)inbox.Items[0]).IsConsumed);
                program.Do("run ItemSelectedCommand Items[0]");
                Issue9.Saw(program, "ItemSelectedCommand is disabled");

                program.Do("run ItemSelectedCommand Items[1]");
                var execution = program.WaitFor<ExecutionViewModel>();
                Assert.Equal("All controls", execution.Title);
                Assert.Equal(Guid.Parse("c0000000-0000-0000-0000-000000000002"), execution.JobId);
            }
        }

        // J34: each order sorts the inbox, with date headers or the flagged items first; choosing it again goes back to the default.
        [Fact]
        public void TheInboxSortsEachWay()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                var inbox = OpenInbox(program);
                // The sort finishes in the background, so the test waits for IsSortedByDateDesc to
                // be raised before reading the titles.
                var raised = Issue12.Raised(inbox);
                program.Do("run SortByDateDescCommand");
                Issue8.Eventually(() => raised.Contains("IsSortedByDateDesc"));
                Assert.Equal(new[] { "-", "Inspect machine M12", "-", "Check delivery 4711" }, Titles(inbox));
                // The header is compared with the short date of the current culture, so the check
                // holds under any culture.
                Assert.Equal(new DateTime(2024, 5, 3).ToString("d"), ((InboxHeaderViewModel)inbox.Items[0]).HeaderText);
                program.Do("run SortByDateAscCommand");
                Assert.Equal(new[] { "-", "Check delivery 4711", "-", "Inspect machine M12" }, Titles(inbox));
                program.Do("run SortByStarredCommand");
                Assert.Equal(new[] { "Inspect machine M12", "-", "Check delivery 4711" }, Titles(inbox));
                Assert.True(inbox.IsSortedByStarred);
                program.Do("run SortByImportanceCommand");
                Assert.Equal(new[] { "Check delivery 4711", "-", "Inspect machine M12" }, Titles(inbox));

                // Choosing the same order a second time goes back to the default order, which has
                // no headers.
                program.Do("run SortByImportanceCommand");
                Assert.True(inbox.IsSortedByDefault);
                Assert.Equal(new[] { "Check delivery 4711", "Inspect machine M12" }, Titles(inbox));
            }
        }

        // J35: the calendar marks the days with executions; a chosen day filters the inbox, also after an execution closed.
        [Fact]
        public void TheCalendarFiltersTheInboxByADay()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                var inbox = OpenInbox(program);
                // The calendar is built over the inbox's own timestamps; its highlighted dates are
                // the two days that have executions.
                var calendar = new InboxFilterCalendarViewModel(inbox, inbox.TimeStamps);
                Assert.Equal(new[] { new DateTime(2024, 5, 2), new DateTime(2024, 5, 3) }, calendar.HighlightedDates);

                // Setting the date filters the inbox at once, with no command run.
                calendar.SelectedDate = new DateTime(2024, 5, 3);
                Assert.Equal(new[] { "Inspect machine M12" }, Titles(inbox));
                Assert.True(inbox.IsSortedBySingleDate);

                // Cancelling the execution returns to the same inbox object, and the day filter
                // must still be applied.
                program.Do("run ItemSelectedCommand Items[0]", "wait ExecutionViewModel", "run @CancelCurrentExecutionCommand", "answer yes");
                Assert.Same(inbox, program.WaitFor<InboxViewModel>());
                Assert.Equal(new[] { "Inspect machine M12" }, Titles(inbox));
            }
        }

        // J36: the search finds a text in titles and descriptions, whatever its case.
        [Fact]
        public void TheSearchFindsTitlesAndDescriptions()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                var inbox = OpenInbox(program);
                program.Do("set SearchText MACHINE", "call ReloadInbox");
                Assert.Equal(new[] { "Inspect machine M12" }, Titles(inbox));
                // "the delivery" is not in any title, so this match can only come from a
                // description; "MACHINE" above shows that case is ignored.
                program.Do("set SearchText the delivery", "call ReloadInbox");
                Assert.Equal(new[] { "Check delivery 4711" }, Titles(inbox));
                program.Do("set SearchText nothing like it", "call ReloadInbox");
                Assert.Empty(inbox.Items);
            }
        }

        // J37: when an execution closes the inbox refreshes; from the server only with automatic reloading on.
        [Fact]
        public void TheInboxRefreshesFromTheServerWhenReloadingAutomatically()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                var inbox = OpenInbox(program);
                Issue9.BenTakes(program, Delivery);
                // With automatic reloading off, the refresh after the execution closes does not
                // ask the server, so Ben's take stays unseen.
                program.Do("run ItemSelectedCommand Items[1]", "wait ExecutionViewModel", "run @CancelCurrentExecutionCommand", "answer yes", "wait InboxViewModel", "answer no");
                Assert.False(((InboxExecutionViewModel)inbox.Items[0]).IsConsumed);

                program.Do("back", "run SettingsSelectedCommand", "set ShouldUpdateAutomatically true", "run CloseSettingsCommand");
                inbox = OpenInbox(program);
                program.Do("run ItemSelectedCommand Items[1]", "wait ExecutionViewModel", "run @CancelCurrentExecutionCommand", "answer yes");
                Assert.Same(inbox, program.WaitFor<InboxViewModel>());
                // The refresh from the server runs in the background, so the test polls until the
                // taken item shows as consumed.
                Issue8.Eventually(() => ((InboxExecutionViewModel)inbox.Items[0]).IsConsumed);
            }
        }
    }
}
