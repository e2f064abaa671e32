using System.Linq;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    // Issue 13: sub-tasks and check lists (J39-J41), in the workflow "Sub-tasks and check lists"
    // whose sub-tasks run the workflow "Sub-workflow" on the execution wrapper's stack.
    [Collection("Program")]
    public class Issue13SubTaskTests
    {
        const string SubTasks = "CurrentStepOrNull.Controls[1].SubTasks";

        /// <summary>Opens the item-creation sub-task and creates an item by its first run, with the values typed into the run's inputs (item, amount).</summary>
        static ItemCreationSubTaskViewModel CreateItem(TestProgram program, params string[] values)
        {
            Issue13.Open(program, 1);
            program.Do("run ActivateItemCommand " + SubTasks + "[1]");
            var items = program.WaitFor<ItemCreationSubTaskViewModel>();
            program.Do("run StartCommand");
            Issue13.Nested(program);
            program.Do(values.Select((value, i) => "set CurrentStepOrNull.Controls[" + (i + 1) + "].Value " + value).ToArray());
            program.Do("run CurrentStepOrNull.Exits[0].ExitSelectedCommand");
            program.WaitFor<ItemCreationSubTaskViewModel>();
            return items;
        }

        // J39: a verb sub-task runs as a nested execution with the step's values, as often as it may.
        [Fact]
        public void VerbSubTaskRunsAsNestedWorkflow()
        {
            using (var program = TestProgram.Start())
            {
                var list = (SubTaskListViewModel)Issue13.Open(program, 1).Controls[1];
                program.Do("set CurrentStepOrNull.Controls[0].Value Miller");
                for (var run = 1; run <= 2; run++)
                {
                    // A tap on the row; the execution takes no second tap within a second, so then the row's command.
                    program.Do(run == 1 ? "run ActivateItemCommand " + SubTasks + "[0]" : "run " + SubTasks + "[0].SelectSubTaskCommand " + SubTasks + "[0]");
                    var nested = Issue13.Nested(program);
                    Assert.True(nested.IsSubWorkflow);
                    Assert.Equal(2, nested.MainExecutionWrapperViewModel.ViewModelStack.Count);
                    Assert.Equal("Miller", ((RecordFieldViewModel)((UserStepViewModel)nested.CurrentStepOrNull).Controls[0]).Text);
                    program.Do("set CurrentStepOrNull.Controls[1].Value Note", "run CurrentStepOrNull.Exits[0].ExitSelectedCommand", "wait");
                    Assert.Single(((ExecutionViewModel)program.Host.Current).MainExecutionWrapperViewModel.ViewModelStack);
                    Assert.Equal(run + "×", list.SubTasks[0].Pills.Single());
                }

                Assert.False(list.SubTasks[0].IsStartable);
                Assert.False(list.SelectSubTaskCommand.CanExecute(list.SubTasks[0]));
            }
        }

        // J40: an item-creation sub-task adds an item per run, reopens one with its values and removes one when confirmed.
        [Fact]
        public void ItemCreationAddsReopensAndRemovesItems()
        {
            using (var program = TestProgram.Start())
            {
                var items = CreateItem(program, "Bolts", "4");
                Assert.Equal("Bolts", items.Items.Single().Text);

                program.Do("run StartNewOrRevertCreatedSubtaskCommand Items[0]");
                Issue13.Nested(program);
                Assert.Equal("Bolts", ((TextInputViewModel)Issue13.Step(program).Controls[1]).Value);
                program.Do("set CurrentStepOrNull.Controls[1].Value \"Big bolts\"", "run CurrentStepOrNull.Exits[0].ExitSelectedCommand");
                program.WaitFor<ItemCreationSubTaskViewModel>();
                Assert.Equal(new[] { "Big bolts:4" }, items.Model.Items.Select(i => i.Text + ":" + i.Blurbs.Single(b => b.Key == "Amount").Value));

                program.Do("run RemoveSubtaskCommand Items[0]", "answer Cancel", "wait");
                Assert.Single(items.Model.Items);
                program.Do("run RemoveSubtaskCommand Items[0]", "answer Remove", "wait", "run BackCommand");
                Assert.Equal("0", ((SubTaskListViewModel)((UserStepViewModel)program.WaitFor<ExecutionViewModel>().CurrentStepOrNull).Controls[1]).SubTasks[1].Pills.Single());
            }
        }

        // J40: reopening an item while the server cannot be reached fails and keeps the item.
        [Fact]
        public void ReopeningWithoutTheServerKeepsTheItem()
        {
            using (var program = TestProgram.Start())
            {
                var items = CreateItem(program, "Bolts");

                program.Server.Dispose();
                program.Do("run StartNewOrRevertCreatedSubtaskCommand Items[0]", "wait");
                Assert.Single(program.Printed("failed: "));
                Assert.Same(items, program.Host.Current);
                Assert.Equal("Bolts", items.Model.Items.Single().Text);
            }
        }

        // J41: a check-list item is completed by its run, on the check list's own screen and flattened into a step, where a run of its own adds an item.
        [Fact]
        public void CheckListItemsAreCompletedByTheirRuns()
        {
            using (var program = TestProgram.Start())
            {
                Issue13.Open(program, 1);
                program.Do("run " + SubTasks + "[2].SelectSubTaskCommand " + SubTasks + "[2]");
                var packing = program.WaitFor<CheckListSubTaskViewModel>();
                program.Do("run StartNewOrRevertCreatedSubtaskCommand Items[0]");
                Issue13.Nested(program);
                Assert.Equal("Box", ((TextInputViewModel)Issue13.Step(program).Controls[1]).Value);
                program.Do("run CurrentStepOrNull.Exits[0].ExitSelectedCommand");
                program.WaitFor<CheckListSubTaskViewModel>();
                Assert.Equal(new[] { true, false }, packing.Items.Select(i => i.IsCompleted));
                Assert.False(packing.StartNewOrRevertCreatedSubtaskCommand.CanExecute(packing.Items.First()));

                program.Do("run BackCommand", "wait ExecutionViewModel", "set CurrentStepOrNull.Controls[0].Value Miller", "run CurrentStepOrNull.Exits[0].ExitSelectedCommand", "wait");
                const string Item = "CurrentStepOrNull.Controls[0].GetControlSubCellViewModel(2)";
                var checks = (CheckListSubTaskWrapperViewModel)Issue13.Step(program).Controls[0];
                Assert.Equal(4, checks.ControlSubCellCount);
                program.Do("run ActivateItemCommand " + Item);
                Issue13.Nested(program);
                program.Do("run CurrentStepOrNull.Exits[0].ExitSelectedCommand", "wait");
                var lights = (CheckListItemViewModel)checks.GetControlSubCellViewModel(2);
                Assert.Equal("Lights", lights.Text);
                Assert.True(lights.IsCompleted);
                Assert.Equal("Lights", lights.Blurbs.Single().Value);
                Assert.False(((ExecutionViewModel)program.Host.Current).ActivateItemCommand.CanExecute(lights));

                program.Do("run CurrentStepOrNull.Controls[0].SubTaskViewModel.StartCommand");
                Issue13.Nested(program);
                program.Do("set CurrentStepOrNull.Controls[1].Value Mirrors", "run CurrentStepOrNull.Exits[0].ExitSelectedCommand", "wait");
                Assert.Equal("+ CHECK", checks.SubTaskViewModel.NewText);
                Assert.Equal("Mirrors", checks.SubTaskViewModel.Items.Last().Text);
                Assert.Equal("Mirrors", ((CheckListItemViewModel)checks.GetControlSubCellViewModel(4)).Text);
            }
        }
    }
}
