/*
 * Presents a checklist subtask as a list of item view models and starts an item's embedded
 * workflow when the user picks an item that isn't completed. Starting runs the model's
 * StartCheckItem off the UI thread and wraps the returned execution in a child job of the parent
 * job. It then saves the runtime session and navigates to an ExecutionViewModel for that job.
 * After a subtask finishes, the items are either re-raised in place or rebuilt from Model.Items.
 * The wrapper, when one is given, is the control that shows these items as sub-cells, and it is
 * told to reload after a rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using Cirrious.MvvmCross.Plugins.Messenger;
using System.Threading.Tasks;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class CheckListSubTaskViewModel : SubTaskViewModel
    {
        /// <summary>
        /// Null when the parameterless constructor is used. Items hands it to each item, and
        /// OnSubtaskFinished publishes a sub-cell change only when it is set.
        /// </summary>
        private CheckListSubTaskWrapperViewModel wrapper;

		/// <summary>
		/// Leaves wrapper null, so a rebuild of the items publishes no sub-cell change.
		/// </summary>
		public CheckListSubTaskViewModel ()
		{
			StartNewOrRevertCreatedSubtaskCommand = new AsyncCommand<object> 
				(vm => StartCheckItem(vm),
				vm => CanStartCheckItem(vm));
		}

        public CheckListSubTaskViewModel(CheckListSubTaskWrapperViewModel wrapper)
        {
			StartNewOrRevertCreatedSubtaskCommand = new AsyncCommand<object> 
				(vm => StartCheckItem(vm),
					vm => CanStartCheckItem(vm));
            this.wrapper = wrapper;
        }

		public CheckListSubTaskWrapperViewModel Wrapper {
			get { 
				return wrapper;
			}
		}

		/// <summary>
		/// Only an item view model that is not yet completed can be started; any other parameter,
		/// null included, disables the command.
		/// </summary>
		private bool CanStartCheckItem ( object vm )
		{
			return vm is CheckListItemViewModel && !((CheckListItemViewModel)vm).IsCompleted;
		}

		private async Task StartCheckItem(object vm)
		{
			if (vm is CheckListItemViewModel) {
				var checkVm = (CheckListItemViewModel)vm;
				var runtimeSession = App.Instance.State.RuntimeSession;
                // Task.Run keeps the engine call off the UI thread. The embedded workflow
                // supplier, the child context creator and the trinket space all come from the
                // parent job for its current step.
                var execution = await Task.Run(() => Model.StartCheckItem(this.parentJob.CreateEmbeddedWorkflowSupplier(runtimeSession), this.parentJob.ChildContextCreator, this.parentJob.GetTrinketSpaceForCurrentStep(), checkVm.Model));

                var newJob = this.parentJob.CreateSubWorkflowJob(execution, checkVm.Text, checkVm.IconString);

                // Saved before navigating, so the new sub-workflow job is already in the stored
                // session when its screen opens.
                App.Instance.SaveState(runtimeSession);

                // The bundle names the new job, carries the theme on, and marks the screen as a
                // sub-workflow for the checklist item with an empty SUBWORKFLOW value.
                ShowViewModel<ExecutionViewModel>(new MvxBundle(new Dictionary<string, string>
                {
                    { "job_id", newJob.ExecutionIdentity.ToString() },
                    { "THEME_COLOR", ThemeColor },
                    { "SUBWORKFLOW", string.Empty },
                    { "CHECKLIST_ITEM_ID", checkVm.ItemId.ToString() },

                }));
			}
		}


		/// <summary>
		/// Adding a sub-workflow is allowed exactly when the model's AllowAdd flag is set; the
		/// AllowAdd property below exposes the same flag for binding.
		/// </summary>
		protected override bool CanStartSubWorkflow ()
		{
			return Model.AllowAdd;
		}

		public bool AllowAdd {
			get {
				return Model.AllowAdd;
			}
		}

        public CheckListSubTask Model {
            get { return (CheckListSubTask)base.Model; }
        }

        private List<CheckListItemViewModel> items;
        public IEnumerable<CheckListItemViewModel> Items
        {
            get
            {
                // Item view models are built once and cached; OnSubtaskFinished drops the cache
                // when a run may have added an item to Model.Items.
                if (items == null)
                    items = Model.Items.Select((errand, index) => new CheckListItemViewModel(errand, IconString, ThemeColor, wrapper, index)).ToList();
                return items;
            }
        }
        /// <summary>
        /// Set in both constructors; its parameter is the picked item, which both execute and
        /// can-execute check.
        /// </summary>
        public IMvxCommand StartNewOrRevertCreatedSubtaskCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// A finish for one of this list's items re-raises every item, since completing one may
        /// change the others' enabled state. Any other finish may have added an item, so the items
        /// are built anew and the step's cells are reset.
        /// </summary>
        protected override void OnSubtaskFinished(SubTaskFinishedMessage message)
        {
            base.OnSubtaskFinished(message);
            // Reading Items here rebuilds the cache first if it was dropped, and then matches the
            // message's checklist item id against each item's ItemId.
            if(Items.Any(i => i.ItemId == message.ChecklistItemId))
            {
                foreach (CheckListItemViewModel itemViewModel in Items)
                {
                    itemViewModel.RaisePropertyChanged(() => itemViewModel.IsEnabled);
                    itemViewModel.RaisePropertyChanged(() => itemViewModel.IsCompleted);
                    itemViewModel.RaisePropertyChanged(() => itemViewModel.Blurbs);
                    itemViewModel.RaisePropertyChanged(() => itemViewModel.Text);
                }
            }
            else
            {
                // Clearing the cache makes the next Items read rebuild from Model.Items; the
                // property change tells bindings to read it again.
                items = null;
                RaisePropertyChanged(() => Items);
                if (wrapper != null)
                    Mvx.Resolve<IMvxMessenger>().Publish(new ControlSubcellChangedMessage(wrapper));
            }
        }

 
    }
}
