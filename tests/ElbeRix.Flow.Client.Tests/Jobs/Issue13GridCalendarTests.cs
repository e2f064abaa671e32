/*
 * Tests the grid and calendar workflow of the second menu category: row editing in
 * GridRowDetailViewModel, row selection and deletion, and calendar days, entries and summary
 * tiles. Each test signs in through Issue13.Open and drives the step with host lines built from
 * the Control and Selector paths. After each detail view is closed, the test waits for the
 * execution view to be current again before it reads the grid or the calendar. The calendar step
 * is reached by leaving the grid step through its first exit. The tile test first adds numeric
 * columns to the served workflow data and signs in at that server's address.
 */
using System.Globalization;
using System.Linq;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.Calendar;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    // Issue 13: grids and calendars (J37, J38), in the workflow "Grid and calendar".
    [Collection("Program")]
    public class Issue13GridCalendarTests
    {
        /// <summary>
        /// The path to the step's first control, the grid or the calendar, from which every host
        /// line here is built.
        /// </summary>
        const string Control = "CurrentStepOrNull.Controls[0]";
        /// <summary>
        /// Sub cell 0 of the calendar is the date selector, whose commands the calendar tests run.
        /// </summary>
        const string Selector = Control + ".GetControlSubCellViewModel(0)";

        // J37: layouts, the row detail (each kind of cell), moving between rows, adding, selecting, deleting, full screen.
        [Fact]
        public void GridRowsAreEditedAddedSelectedAndDeleted()
        {
            using (var program = TestProgram.Start())
            {
                var grid = (GridViewModel)Issue13.Open(program, 0).Controls[0];
                // Switching to Horizontal changes how many sub cells the grid exposes; the test
                // pins that count for this layout as 6 * 2 + 1.
                program.Do("run " + Control + ".SetLayoutCommand Horizontal");
                Assert.Equal(6 * 2 + 1, grid.ControlSubCellCount);

                // Sub cell 7 opens the detail of the second of two rows, as the counter shows.
                program.Do("run ActivateItemCommand " + Control + ".GetControlSubCellViewModel(7)");
                var detail = program.WaitFor<GridRowDetailViewModel>();
                Assert.Equal("2 of 2", detail.RowCounterText);
                // From here on, host lines address the detail view; a non-numeric text gives the
                // numeric cell its error text.
                program.Do("set Cells[1].Value abc");
                Assert.Equal("Invalid number", ((GridRowDetailViewModel.NumericCellViewModel)detail.Cells[1]).ErrorText);
                // The value-list cell matches "KG" and stores "kg", while the unknown key prints a
                // toast and leaves "kg" in place.
                program.Do("set Cells[1].Value 3", "set Cells[4].Value true", "call Cells[5].SetValue KG", "call Cells[5].SetValue xx");
                // The computed cell is recalculated from the edited number and formatted with two
                // decimals in the current culture.
                Assert.Equal(37.5m.ToString("0.00", CultureInfo.CurrentCulture), ((GridRowDetailViewModel.ComputedCellViewModel)detail.Cells[3]).Value);
                Assert.Single(program.Printed("toast: No matching key"));
                // On the first row, which is read-only, none of the detail's cells is editable.
                program.Do("run MovePreviousCommand");
                Assert.Equal("1 of 2", detail.RowCounterText);
                Assert.DoesNotContain(detail.Cells, c => c.IsEditable);
                // Moving forward again and saving writes the edits into the model's second row,
                // which afterwards also carries a style.
                program.Do("run MoveNextCommand", "run SaveCommand");
                program.WaitFor<ExecutionViewModel>();
                var paint = grid.Model.Rows[1];
                Assert.Equal(3m, paint[1].AsNumeric().Value);
                Assert.True(paint[4].AsCheck().Value);
                Assert.Equal("kg", paint[5].AsValueList().SelectedEntryKeyOrNull);
                Assert.Equal("#FFF3C4", paint.Style);

                // An added row gets its own detail counted as the third of three, and after saving
                // it appears in AddedRows.
                program.Do("run " + Control + ".AddRowCommand");
                detail = program.WaitFor<GridRowDetailViewModel>();
                Assert.Equal("3 of 3", detail.RowCounterText);
                program.Do("set Cells[0].Value Nails", "run SaveCommand");
                program.WaitFor<ExecutionViewModel>();
                Assert.Equal("Nails", grid.AddedRows.Single()[0].DisplayText);

                // Selecting one row sets the navbar text; a second SelectAll deselects every row
                // before only row 2 is picked again.
                program.Do("run " + Control + ".SelectRowCommand " + Control + ".Rows[2]");
                Assert.Equal("1 row(s) selected", grid.NavbarText);
                program.Do("run " + Control + ".SelectAllCommand");
                Assert.All(grid.Rows, r => Assert.True(r.IsSelected));
                program.Do("run " + Control + ".SelectAllCommand", "run " + Control + ".SelectRowCommand " + Control + ".Rows[2]",
                    "run " + Control + ".DeleteSelectedRowsCommand", "answer no", "wait");
                // Answering no keeps all three rows; answering yes deletes the added row, which
                // leaves two rows and an empty AddedRows.
                Assert.Equal(3, grid.RowCount);
                program.Do("run " + Control + ".DeleteSelectedRowsCommand", "answer yes", "wait");
                Assert.Equal(2, grid.RowCount);
                Assert.Empty(grid.AddedRows);

                // The full-screen view holds the same grid view model and the same delete command
                // rather than copies of them.
                program.Do("run " + Control + ".ShowFullscreenCommand");
                var fullscreen = program.WaitFor<GridFullscreenViewModel>();
                Assert.Same(grid, fullscreen.GridViewModel);
                Assert.Same(grid.DeleteSelectedRowsCommand, fullscreen.DeleteRowCommand);
            }
        }

        // J37: a read-only row is shown, not edited; once a row of the definition is deleted, the
        // read-only test of a row index goes by the rows still shown; the detail deletes its row when confirmed.
        [Fact]
        public void GridRowsGoByTheRowsShown()
        {
            using (var program = TestProgram.Start())
            {
                var grid = (GridViewModel)Issue13.Open(program, 0).Controls[0];
                // Row 0 is read-only, and its detail lists no scannable cells.
                Assert.True(grid.IsRowReadOnly(0));
                program.Do("run " + Control + ".SetLayoutCommand Horizontal", "run ActivateItemCommand " + Control + ".GetControlSubCellViewModel(1)");
                Assert.Empty(program.WaitFor<GridRowDetailViewModel>().ScannableCells);
                // "back" leaves the detail. Deleting row 0 only marks it Deleted in the model, and
                // index 0 then refers to the first row still shown, which is not read-only.
                program.Do("back", "run " + Control + ".SelectRowCommand " + Control + ".Rows[0]", "run " + Control + ".DeleteSelectedRowsCommand", "answer yes", "wait");
                Assert.Equal(GridRowState.Deleted, grid.Model.Rows[0].State);
                Assert.False(grid.IsRowReadOnly(0));

                // With one row still shown, a newly added row is counted as the second of two.
                program.Do("run " + Control + ".AddRowCommand");
                Assert.Equal("2 of 2", program.WaitFor<GridRowDetailViewModel>().RowCounterText);
                // Cancel keeps the detail open; a second DeleteCommand answered Delete removes the
                // new row and closes the detail, leaving only the Paint row shown.
                program.Do("run DeleteCommand", "answer Cancel", "wait", "run DeleteCommand", "answer Delete");
                program.WaitFor<ExecutionViewModel>();
                Assert.Equal("Paint", grid.Rows.Single()[0].DisplayText);
            }
        }

        // J38: a day is picked, an entry added, one opened and deleted there, one deleted by a long press; the tiles follow.
        [Fact]
        public void CalendarEntriesAreAddedOpenedAndDeleted()
        {
            using (var program = TestProgram.Start())
            {
                Issue13.Open(program, 0);
                // The first exit leads from the grid step to the calendar, where the day is picked
                // on the selector.
                program.Do("run CurrentStepOrNull.Exits[0].ExitSelectedCommand", "wait", "run " + Selector + ".SelectDateCommand 2024-05-06");
                var calendar = (CalendarViewModel)Issue13.Step(program).Controls[0];
                Assert.Equal(new[] { "Inventory", "Meeting" }, Issue13.Entries(calendar));
                // The single blurb sums the day's numeric column; Hours formats the expected sum
                // in the current culture, as the tile shows it.
                Assert.Equal(Issue13.Hours(4.5m), calendar.Blurbs.Single().Value);

                program.Do("run " + Selector + ".AddNewCommand");
                program.WaitFor<GridRowDetailViewModel>();
                // The new entry's numeric cell adds 2 to the sum: 4.5 + 2 = 6.5.
                program.Do("set Cells[0].Value Cleaning", "set Cells[2].Value 2", "run SaveCommand");
                program.WaitFor<ExecutionViewModel>();
                Assert.Equal(new[] { "Inventory", "Meeting", "Cleaning" }, Issue13.Entries(calendar));
                Assert.Equal(Issue13.Hours(6.5m), calendar.Blurbs.Single().Value);

                // Entries start at sub cell 2, after the selector (0) and the tiles (1), so sub
                // cell 3 is the second entry, the meeting.
                program.Do("run ActivateItemCommand " + Control + ".GetControlSubCellViewModel(3)");
                Assert.Equal("Meeting", ((GridRowDetailViewModel.TextCellViewModel)program.WaitFor<GridRowDetailViewModel>().Cells[0]).Value);
                program.Do("run DeleteCommand", "answer Delete");
                program.WaitFor<ExecutionViewModel>();
                // After the meeting is deleted, sub cell 2 is still the first entry; a long press
                // answered yes deletes it, which leaves the new entry and a sum of 2.
                program.Do("run ItemLongClickCommand " + Control + ".GetControlSubCellViewModel(2)", "answer yes", "wait");
                Assert.Equal(new[] { "Cleaning" }, Issue13.Entries(calendar));
                Assert.Equal(Issue13.Hours(2m), calendar.Blurbs.Single().Value);
            }
        }

        // J38: a blocked day is refused; a day picked with a time of day shows that day's entries.
        [Fact]
        public void CalendarDaysArePickedByTheDate()
        {
            using (var program = TestProgram.Start())
            {
                Issue13.Open(program, 0);
                program.Do("run CurrentStepOrNull.Exits[0].ExitSelectedCommand", "wait");
                var calendar = (CalendarViewModel)Issue13.Step(program).Controls[0];
                var today = calendar.SelectedDate;
                // For a blocked day the host reports the command as disabled, and the selected
                // date does not change.
                program.Do("run " + Selector + ".SelectDateCommand 2024-05-05");
                Assert.Single(program.Printed(Selector + ".SelectDateCommand is disabled"));
                Assert.Equal(today, calendar.SelectedDate);

                // The time of day on the picked date is ignored when matching entries, and the
                // entry added next belongs to that same day.
                program.Do("run " + Selector + ".SelectDateCommand \"2024-05-06 10:00\"");
                Assert.Equal(new[] { "Inventory", "Meeting" }, Issue13.Entries(calendar));
                program.Do("run " + Selector + ".AddNewCommand");
                program.WaitFor<GridRowDetailViewModel>();
                program.Do("set Cells[0].Value Drive", "run SaveCommand");
                program.WaitFor<ExecutionViewModel>();
                Assert.Equal(new[] { "Inventory", "Meeting", "Drive" }, Issue13.Entries(calendar));
            }
        }

        // J38: the summary tiles, one for each numeric column, lie two to a row: five take three rows.
        [Fact]
        public void CalendarTilesTakeTheRowsTheyFill()
        {
            using (var server = Issue8.ServerWith(data =>
            {
                // A JSONPath query finds the columns of the calendar step's first item; the four
                // added numeric columns make five tiles with the existing one.
                var columns = (JArray)data.SelectToken("Workflows[?(@.Title=='Grid and calendar')].Steps[?(@.Id=='calendar')].Items[0].Columns");
                foreach (var title in new[] { "Travel", "Pause", "Overtime", "Standby" })
                    columns.Add(JObject.FromObject(new { Kind = "Numeric", Title = title }));
            }))
            using (var program = TestProgram.Start())
            {
                Issue13.Open(program, 0, server.Address);
                program.Do("run CurrentStepOrNull.Exits[0].ExitSelectedCommand", "wait");
                var tiles = (CalendarBlurbsViewModel)Issue13.Step(program).Controls[0].GetControlSubCellViewModel(1);
                Assert.Equal(5, tiles.Blurbs.Count());
                // Tiles lie two to a row, so five of them take ceil(5 / 2) = 3 rows, at 85 per
                // row.
                Assert.Equal(3 * 85, tiles.GridHeight);
            }
        }
    }

    /// <summary>The steps the issue-13 tests share.</summary>
    static class Issue13
    {
        /// <summary>Signs in (at the address, if one is given) and starts the workflow of the "Lists and planning" category: 0 grid and calendar, 1 sub-tasks and check lists.</summary>
        public static UserStepViewModel Open(TestProgram program, int item, string address = null)
        {
            program.SignIn(address);
            // The item index picks the workflow within category 1 of the first menu.
            program.Do("run ItemSelectedCommand Menu.Menus[0].WorkflowCategories[1].Items[" + item + "]");
            return (UserStepViewModel)program.WaitFor<ExecutionViewModel>().CurrentStepOrNull;
        }

        /// <summary>The current step of the execution shown.</summary>
        public static UserStepViewModel Step(TestProgram program) => (UserStepViewModel)((ExecutionViewModel)program.Host.Current).CurrentStepOrNull;

        /// <summary>Until a sub-workflow's execution is shown and has entered its step.</summary>
        public static ExecutionViewModel Nested(TestProgram program)
        {
            // This waits for a sub-workflow execution to become current; the "wait" line then lets
            // it enter its step.
            Issue8.Eventually(() => program.Host.Current is ExecutionViewModel execution && execution.IsSubWorkflow);
            program.Do("wait");
            return (ExecutionViewModel)program.Host.Current;
        }

        /// <summary>The large texts of the entries the calendar shows for the picked day.</summary>
        public static string[] Entries(CalendarViewModel calendar)
        {
            // Every sub cell is walked, and only entries are kept, so the selector and the tiles
            // drop out.
            return Enumerable.Range(0, calendar.ControlSubCellCount).Select(calendar.GetControlSubCellViewModel)
                .OfType<CalendarItemViewModel>().Select(i => i.LargeText).ToArray();
        }

        /// <summary>
        /// The hours are formatted in the current culture, as the tiles show them, so comparisons
        /// hold in any culture.
        /// </summary>
        public static string Hours(decimal hours) => hours.ToString(CultureInfo.CurrentCulture);
    }
}
