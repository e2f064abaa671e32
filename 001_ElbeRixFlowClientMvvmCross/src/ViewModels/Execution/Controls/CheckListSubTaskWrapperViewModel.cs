/*
 * Shows the checklist subtask of a subtask list item as a control whose sub-cells are a header
 * followed by one cell per checklist item. The constructor registers the checklist in
 * App.Instance.SubTaskProxy under its identity, replacing any earlier entry. It then builds a
 * CheckListSubTaskViewModel that points back to this wrapper and initialises it with a bundle of
 * job id, subtask id and theme color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;


namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls 
{
    public class CheckListSubTaskWrapperViewModel : ControlViewModelBase
    {
        public CheckListSubTaskWrapperViewModel(SubTaskListItem model, string themeColor, Guid jobId, 
                                          StepViewModelBase container) 
            : base(model, container)
        {
            // First throws when no subtask is a CheckListSubTask.
            var checklist = model.SubTasks.First(s => s is CheckListSubTask) as CheckListSubTask;
            if (App.Instance.SubTaskProxy.ContainsKey(checklist.Identity))
            {
                App.Instance.SubTaskProxy[checklist.Identity] = checklist;
            }
            else
            {
                App.Instance.SubTaskProxy.Add(checklist.Identity, checklist);
            }


			var bundle = new MvxBundle(new Dictionary<string, string>
			{
				{ "job_id", jobId.ToString() },
				{ "sub_task_id", checklist.Identity.ToString() },
				{ "THEME_COLOR", themeColor },
			});
            
            var subTaskViewModel = new CheckListSubTaskViewModel(this);
            subTaskViewModel.Init(bundle);
            SubTaskViewModel = subTaskViewModel;
 
        }

        public CheckListSubTaskViewModel SubTaskViewModel { get; private set; }

		/// <summary>
		/// One header plus one cell per item: a checklist with three items gives 4.
		/// </summary>
		public override int ControlSubCellCount {
			get {
				return SubTaskViewModel.Items.Count() + 1;
			}
		}

		public override IExecutionCell GetControlSubCellViewModel(int pos)
		{
			if (pos == 0) {
				return new SubTaskHeaderViewModel (SubTaskViewModel.Text, SubTaskViewModel.IconString, this);
			}

			int offset = 1;
			// Position 1 maps to the first item, so with three items positions 1 to 3 give items 0
			// to 2.
			return SubTaskViewModel.Items.ElementAt (pos - offset);
		}
    }
}
