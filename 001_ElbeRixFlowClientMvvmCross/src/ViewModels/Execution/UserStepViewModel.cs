/*
 * Presents one user step of an execution. It builds a control view model for each interaction item
 * of the step instance and arranges those controls in one-, two- and four-column row layouts. The
 * step is exposed to list views as a flat sequence of cells: a leading empty cell, the control
 * cells, the exit cells and a bottom cell. It listens to the parent ExecutionViewModel to refresh
 * its busy and next-button state, and builds a souvenir for the history once another step becomes
 * current. Between SubScribeForControlCompleted and UnSubscribeForControlCompleted, messenger
 * messages move focus to the next completable control or select an exit, which runs the parent's
 * MoveForwardCommand.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Exits;
using ElbeRix.Flow.Engine.Runtime.Step;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using ElbeRix.Framework;
using ElbeRix.Framework.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public class UserStepViewModel : StepViewModelBase
    {
        private readonly ExecutionViewModel parent;
        private MvxSubscriptionToken token;
        private MvxSubscriptionToken externalToken;
        private UserStepSouvenirViewModel souvenirOrNull;

        /// <summary>
        /// Historical instances skip control creation, so their Controls list stays empty until
        /// CreateControlsIfNeeded is called.
        /// </summary>
        public UserStepViewModel(UserStepInstance stepInstance, ExecutionViewModel parent, bool isHistorical = false)
            : base(stepInstance)
        {
            this.parent = parent;
            ThemeColor = parent.ThemeColor;

            // Commands are created before controls so SelectExitCommand exists for anything the
            // controls bind to.
            InitializeCommands();
            if (!isHistorical)
            {
                CreateControlsIfNeeded();
            }

            // Subscribing to the parent lets IsBusy, ShowNextButtons and the souvenir follow the
            // parent's current step and busy state.
            parent.PropertyChanged += Parent_PropertyChanged;
        }

        public string ThemeColor { get; set; }



        /// <summary>
        /// Returns early once controls exist, so calling it again never duplicates controls or
        /// rows.
        /// </summary>
        internal void CreateControlsIfNeeded()
        {
            if (Controls.Count > 0) return;
            // create all controls
            int controlIndex = 0;

            foreach (var item in Model.InteractionItems)
            {
                var subtask = item as SubTaskListItem;
                // An item counts as completable only if it is a SubTaskListItem with exactly one
                // subtask, and that subtask is a CheckListSubTask.
                bool completable = subtask != null && subtask.SubTasks.Count() == 1 && subtask.SubTasks.First() is CheckListSubTask;
                var newControl = ControlViewModelFactory.CreateControlViewModel(item, parent, parent.JobId, completable, this);
                // Hooked so that a change in a control's acceptability is re-raised as this step's
                // IsAcceptable.
                newControl.PropertyChanged += Control_PropertyChanged;
                // Indices follow the order of Model.InteractionItems, starting at 0.
                newControl.SetControlIndex(controlIndex++);
                controls.Add(newControl);
            }

            // The one-column layout gets one row per control, built from c.Yield().
            controls1Column.AddRange(controls.Select(c => new ControlRow(c.Yield())));

            // The multi-column layouts come from the model as rows of items. Each item is mapped
            // back to the control created for it above, and First throws if no control's Model
            // matches that item.
            var twoColumnRows = Model.GetInteractionItems(LayoutDimension.Two);
            controls2Columns.AddRange(twoColumnRows.Select(e => new ControlRow(e.Select((i) => controls.First(c => c.Model == i)))));

            var fourColumnRows = Model.GetInteractionItems(LayoutDimension.Four);
            controls4Columns.AddRange(fourColumnRows.Select(e => new ControlRow(e.Select((i) => controls.First(c => c.Model == i)))));
        }

        #region Completed

        /// <summary>
        /// Compares against the name IsAcceptable, which is the same as the control's own property
        /// name, so a control's acceptability change is relayed to bindings on this step.
        /// </summary>
        void Control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsAcceptable))
            {
                RaisePropertyChanged(() => IsAcceptable);
            }
        }

        #endregion Completed

        #region Busy Handling

        /// <summary>
        /// When the current step changes, both busy-related flags are re-evaluated because they
        /// depend on whether this step is current. A step that stops being current builds its
        /// souvenir for the history.
        /// </summary>
        void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(parent.CurrentStepOrNull))
            {
                RaisePropertyChanged(() => ShowNextButtons);
                RaisePropertyChanged(() => IsBusy);
                if (parent.CurrentStepOrNull != this)
                {
                    CreateSouvenir();

                    var jobId = parent.JobId;
                }
            }
            else if (e.PropertyName == nameof(parent.IsBusy))
            {
                RaisePropertyChanged(() => ShowNextButtons);
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public ExecutionViewModel Parent { get { return parent; } }
        #endregion Busy Handling

        /// <summary>
        /// Does nothing when the model has no souvenir. The Activate flag is captured from
        /// ActivateItemCommand.CanExecute at creation time, and the timestamp is formatted with the
        /// short time pattern "t".
        /// </summary>
        private void CreateSouvenir()
        {
            if (Model.HasSouvenir)
            {
                SouvenirOrNull = new UserStepSouvenirViewModel(
                    Model.Souvenir,
                    parent.ActivateItemCommand.CanExecute(this),
                    parent.ActivateItemCommand,
                    this,
                    Model.Timestamp.ToString("t"));
            }
        }

        /// <summary>
        /// May still return null when the model has no souvenir.
        /// </summary>
        public override object GetHistoricalViewModel()
        {
            if (SouvenirOrNull == null)
                CreateSouvenir();

            return SouvenirOrNull;
        }

        /// <summary>
        /// Reading HasSouvenir goes through the SouvenirOrNull getter, so asking this can create
        /// the souvenir.
        /// </summary>
        public override bool ShowInHistory { get { return HasSouvenir; } }

        public UserStepInstance Model { get { return base.Model.AsUser(); } }

        /// <summary>
        /// Any dimension other than One, Two or Four throws ProgrammerSanityException.
        /// </summary>
        private IReadOnlyList<ControlRow> GetRows(LayoutDimension dimension)
        {
            switch (dimension)
            {
                case LayoutDimension.One:
                    return ControlsInOneColumnLayout;
                case LayoutDimension.Two:
                    return ControlsInTwoColumnLayout;
                case LayoutDimension.Four:
                    return ControlsInFourColumnLayout;
                default:
                    throw new ProgrammerSanityException("Unknown layout dimension");
            }
        }

        /// <summary>
        /// A row holding a single control is replaced by that control's own sub-cells. A row with
        /// several controls stays one cell.
        /// </summary>
        private IEnumerable<object> GetCells(LayoutDimension dimension)
        {
            return GetRows(dimension).SelectMany(x => ExpandRowIfSingle(x));
        }

        private IEnumerable<object> ExpandRowIfSingle(ControlRow row)
        {
            if (row.Controls.Count == 1)
                return row.Controls.First().GetControlSubCellViewModels();

            return row.Yield();
        }

        /// <summary>
        /// Expands a row the same way as ExpandRowIfSingle, except that a multi-control row is
        /// wrapped in a new list.
        /// </summary>
        private IEnumerable<object> ExpandRowOnlyIfSingle(ControlRow row)
        {
            if (row.Controls.Count == 1)
                return row.Controls.First().GetControlSubCellViewModels();

            return new List<object>() { row };
        }

        /// <summary>
        /// The count is 1 leading empty cell, plus the cells, plus the exit slots, plus 1 bottom
        /// cell. Two exits share one DoubleExitViewModel slot. For example, 3 cells and 2 exits
        /// give 3 + 2 + 1 = 6 positions.
        /// </summary>
        public override int GetStepSubCellCount(LayoutDimension dimension)
        {
            int numberOfExits = 0;

            if (Exits.Count == 2)
            {
                numberOfExits = 1;
            }
            else
            {
                numberOfExits = Exits.Count;
            }
            return GetCells(dimension).Count() + 2 + numberOfExits;
        }

        /// <summary>
        /// Position 0 is the empty header cell. The positions after it index the cells, then the
        /// exit slots, and the first position past the exits gives EmptyStepBottomViewModel. For
        /// example, with 3 cells and 2 exits, positions 1-3 are cells, 4 is the double exit and 5
        /// is the bottom cell. The cells are rebuilt on every call.
        /// </summary>
        public override object GetStepSubCellViewModel(int pos, LayoutDimension dimension)
        {
            if (pos == 0)
                return new EmptyStepViewModel();

            pos--;

            var items = GetCells(dimension).ToArray();
            if (pos < items.Length) return items[pos];

            pos -= items.Length;

            // Exactly two exits are shown side by side in one cell, so the next position (pos 1)
            // is already the bottom cell.
            if (pos == 0 && Exits.Count == 2) return new DoubleExitViewModel(Exits[0], Exits[1]) { IsLast = true };
            if (pos == 1 && Exits.Count == 2) return new EmptyStepBottomViewModel();

            if (pos == 0 && Exits.Count == 1) return new SingleExitViewModel(Exits[pos]) { IsLast = true };

            // With three or more exits each gets its own cell, and only the final one is flagged
            // IsLast.
            if (pos < Exits.Count)
                return new MultipleSingleExitViewModel(Exits[pos]) { IsLast = pos == Exits.Count - 1 };

            else return new EmptyStepBottomViewModel();
        }

        /// <summary>
        /// Counts the same layout as GetStepSubCellCount, built with ExpandRowOnlyIfSingle.
        /// </summary>
        public int GetStepRowCount(LayoutDimension dimension)
        {
            int numberOfExits = 0;

            if (Exits.Count == 2)
            {
                numberOfExits = 1;
            }
            else
            {
                numberOfExits = Exits.Count;
            }

            var rows = GetRows(dimension);
            var cells = new List<object>();
            foreach (var row in rows)
            {
                var rowCells = ExpandRowOnlyIfSingle(row);
                cells.AddRange(rowCells);
            }

            return cells.Count + 2 + numberOfExits;
        }

        /// <summary>
        /// Mirrors GetStepSubCellViewModel position by position, so indices line up with
        /// GetStepRowCount.
        /// </summary>
        public object GetStepRow(int pos, LayoutDimension dimension)
        {
            if (pos == 0)
                return new EmptyStepViewModel();

            pos--;

            var rows = GetRows(dimension);
            var cells = new List<object>();

            foreach (var row in rows)
            {
                var rowCells = ExpandRowOnlyIfSingle(row);
                cells.AddRange(rowCells);
            }

            var items = cells.ToArray();

            if (pos < items.Length)
                return items[pos];

            pos -= items.Length;

            if (pos == 0 && Exits.Count == 2)
                return new DoubleExitViewModel(Exits[0], Exits[1]) { IsLast = true };

            if (pos == 1 && Exits.Count == 2)
                return new EmptyStepBottomViewModel();

            if (pos == 0 && Exits.Count == 1)
                return new SingleExitViewModel(Exits[pos]) { IsLast = true };

            if (pos < Exits.Count)
                return new MultipleSingleExitViewModel(Exits[pos]) { IsLast = pos == Exits.Count - 1 };

            else
                return new EmptyStepBottomViewModel();
        }

        /// <summary>
        /// Filled once by CreateControlsIfNeeded. The three row lists hold the same control
        /// instances grouped differently.
        /// </summary>
        private readonly List<ControlViewModelBase> controls = new List<ControlViewModelBase>();
        private readonly List<ControlRow> controls1Column = new List<ControlRow>();
        private readonly List<ControlRow> controls2Columns = new List<ControlRow>();
        private readonly List<ControlRow> controls4Columns = new List<ControlRow>();

        public IReadOnlyList<ControlViewModelBase> Controls { get { return controls; } }
        public IReadOnlyList<ControlRow> ControlsInOneColumnLayout { get { return controls1Column; } }
        public IReadOnlyList<ControlRow> ControlsInTwoColumnLayout { get { return controls2Columns; } }

        public IReadOnlyList<ControlRow> ControlsInFourColumnLayout { get { return controls4Columns; } }

        public Translations Translations { get { return parent.MainExecutionWrapperViewModel.Translations; } }

        /// <summary>
        /// Set when the model has no exits and a synthetic exit is created. SelectExit then does
        /// not record that exit on the model.
        /// </summary>
        private bool lastExit = false;
        private List<UserStepExitViewModel> exits;

        /// <summary>
        /// Built lazily and cached. It never returns an empty list: with no model exits, a single
        /// exit labelled with Translations.ExitWorkflow is created instead.
        /// </summary>
        public List<UserStepExitViewModel> Exits
        {
            get
            {
                if (exits != null) return exits;

                if (Model.Exits.Count > 0)
                    return exits = Model.Exits.Select(exit => new UserStepExitViewModel(this, exit)).ToList();
                else
                {
                    lastExit = true;
                    return exits = new List<UserStepExitViewModel> { new UserStepExitViewModel(this, UserStepExit.CreateLastExit(Translations.ExitWorkflow)) };
                }
            }
        }

        public EventHandler FocusFirstExitButton = null;
        public IMvxCommand SelectExitCommand { get; private set; }

        /// <summary>
        /// The getter creates the souvenir on first read if the model has one. The setter notifies
        /// HasSouvenir and ShowInHistory, including when it is set to null.
        /// </summary>
        public UserStepSouvenirViewModel SouvenirOrNull
        {
            get
            {
                if (souvenirOrNull == null && Model.HasSouvenir)
                    CreateSouvenir();

                return souvenirOrNull;
            }
            internal set
            {
                souvenirOrNull = value;
                RaisePropertyChanged(() => HasSouvenir);
                RaisePropertyChanged(() => ShowInHistory);
            }
        }

        public bool HasSouvenir { get { return SouvenirOrNull != null; } }

        private void OnControlPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Keeping the returned tokens in fields holds the messenger subscriptions and lets
        /// UnSubscribeForControlCompleted remove them.
        /// </summary>
        internal void SubScribeForControlCompleted()
        {
            token = Mvx.Resolve<IMvxMessenger>().Subscribe<ControlCompletedMessage>(OnInputCompleted);
            externalToken = Mvx.Resolve<IMvxMessenger>().Subscribe<ExternalKeyboardEnterMessage>(OnExternalKeyboardEnter);
        }

        /// <summary>
        /// Selects the single exit, or the default exit, when Enter is pressed on an external keyboard.
        /// </summary>
        /// <param name="message"></param>
        public void OnExternalKeyboardEnter(ExternalKeyboardEnterMessage message)
        {
            // A single exit is chosen only when every control is acceptable. With several exits,
            // the exit marked default is chosen without that check, and SingleOrDefault throws if
            // more than one exit is marked default.
            if (Exits.Count == 1)
            {
                if (IsAcceptable)
                {
                    SelectExit(Exits.First());
                }
            }
            else
            {
                var defaultExit = Exits.SingleOrDefault(exit => exit.IsDefault);
                if (defaultExit != null)
                {
                    SelectExit(defaultExit);
                }
            }
        }
        /// <summary>
        /// Skips a token that was never obtained, so it can be called before subscribing.
        /// </summary>
        internal void UnSubscribeForControlCompleted()
        {
            if (token != null)
            {
                Mvx.Resolve<IMvxMessenger>().Unsubscribe<ControlCompletedMessage>(token);
            }
            if (externalToken != null)
            {
                Mvx.Resolve<IMvxMessenger>().Unsubscribe<ExternalKeyboardEnterMessage>(externalToken);

            }
        }

        public void OnInputCompleted(ControlCompletedMessage completedControl)
        {   // is it me that completed the step?
            // The messenger delivers to every subscribed step, so messages for controls of other
            // steps are ignored.
            if (!Controls.Contains(completedControl.ControlViewModel))
                return;

            List<ControlViewModelBase> completableControls = Controls.Where(control => control.Completable).ToList();
            List<ControlViewModelBase> inputControls = Controls.Where(control => control.IsInputControl).ToList();

            // Focus is cleared on the completable controls and on the sender before deciding where
            // focus goes next.
            foreach (var c in completableControls.Where(x => x.IsFocused))
                c.IsFocused = false;

            var senderControl = (ControlViewModelBase)completedControl.Sender;
            senderControl.IsFocused = false;

            var index = completableControls.IndexOf(senderControl);
            var inputIndex = inputControls.IndexOf(senderControl);

            // A sender outside a list is treated as index 0. With completable controls [A, B, C]
            // and a sender that is not completable, B is focused next.
            if (index == -1) index = 0;
            if (inputIndex == -1) inputIndex = 0;

            var textInput = senderControl as TextInputViewModel;
            if (textInput != null)
            {
                if (textInput.Multiline && !completedControl.UserInvoked)
                {
                    // These controls have their own dynamic handling of "complete" so skip
                    // check for stepcompletion
                    return;
                }
            }

            // focus next input
            if (index + 1 == completableControls.Count)
            {
                // The step advances only when the sender is both the last completable control and
                // the last input control. If it is last among completable controls but not among
                // input controls, nothing happens.
                if (inputIndex + 1 == inputControls.Count)
                {
                    // Uses the same exit choice as OnExternalKeyboardEnter.
                    if (Exits.Count == 1)
                    {
                        if (IsAcceptable)
                        {
                            SelectExit(Exits.First());
                        }
                    }
                    else
                    {
                        var defaultExit = Exits.SingleOrDefault(exit => exit.IsDefault);
                        if (defaultExit != null)
                        {
                            SelectExit(defaultExit);
                        }
                    }
                }
            }
            else
            {
                foreach (var c in Controls.Where((x) => x.IsFocused))
                {
                    c.IsFocused = false;
                }

                if (completableControls.Count > 0)
                {
                    // Here index + 1 is always below the count, because index lies in 0..Count-1
                    // and index + 1 differs from Count. For example, a sender at index 1 of [A, B,
                    // C] moves focus to C.
                    var next = completableControls[index + 1];

                    parent.ScrollToNextControl(this, next);
                    next.TakeFocus();
                }
            }
        }

        /// <summary>
        /// True when there are no controls, since All over an empty list is true.
        /// </summary>
        public bool IsAcceptable { get { return Controls.All((c) => c.IsAcceptable); } }
        public bool IsEnabled { get { return parent.IsUserStepViewModelEnabled(this); } }

        /// <summary>
        /// IsBusy and ShowNextButtons are both false unless this is the parent's current step. When
        /// it is current, exactly one of them is true, depending on the parent's busy flag.
        /// </summary>
        public bool IsBusy
        {
            get { return parent.IsBusy && parent.CurrentStepOrNull == this; }
        }

        public bool ShowNextButtons
        {
            get { return !parent.IsBusy && parent.CurrentStepOrNull == this; }
        }

        private void InitializeCommands()
        {
            SelectExitCommand = new MvxCommand<UserStepExitViewModel>(
                vm => SelectExit(vm),
                vm => CanSelectExit(vm));
        }

        internal bool CanSelectExit(UserStepExitViewModel vm)
        {
            // An exit flagged IsAlwaysEnabled can be chosen even when the controls are not all
            // acceptable. A null exit falls back to IsAcceptable.
            return vm?.IsAlwaysEnabled == true || IsAcceptable;
        }

        internal void SelectExit(UserStepExitViewModel vm)
        {
            if (!lastExit)
            {
                // Only real model exits are stored. The synthetic last exit is not one of
                // Model.Exits.
                Model.SelectedExitOrNull = vm.Exit;
            }


            // The exit is recorded even if MoveForwardCommand cannot execute. Focus is cleared
            // only when the step actually moves forward.
            if (parent.MoveForwardCommand.CanExecute())
            {
                //clear control focus before going to next step
                Controls.ForEach((control) =>
                {
                    control.IsFocused = false;
                });

                parent.MoveForwardCommand.Execute();
            }
        }

        #region External Barcode Provider integration

        /// <summary>
        /// Routing order is: the control with scan focus, then the focused control, then the first
        /// completable control. Nothing happens when there are no controls.
        /// </summary>
        public void OnBarcodeScanned(string scannedBarcode)
        {
            if (Controls.Any())
            {
                var scanFocusedControl = Controls.FirstOrDefault(control => control.HasScanFocus);
                if (scanFocusedControl != null)
                {
                    scanFocusedControl.ScannedBarcode(scannedBarcode);
                    return;
                }

                var focusedControl = Controls.FirstOrDefault(control => control.IsFocused);
                if (focusedControl != null)
                {
                    focusedControl.ScannedBarcode(scannedBarcode);
                    return;
                }

                // set first possible to complete control to be the active one
                var firstCompletableControl = Controls.FirstOrDefault(control => control.Completable && IsEnabled);
                if (firstCompletableControl != null)
                {
                    // Focus is taken before delivering the barcode, so the control is focused when
                    // ScannedBarcode runs.
                    firstCompletableControl.TakeFocus();
                    firstCompletableControl.ScannedBarcode(scannedBarcode);
                }

            }
        }

        #endregion

        /// <summary>
        /// Scan focus is tracked by the parent, which may span several steps.
        /// </summary>
        public void OnScanFocusChanged(ControlViewModelBase controlViewModel)
        {
            parent.OnScanFocusChanged(controlViewModel);
        }

        /// <summary>
        /// Setting null first raises HasSouvenir and ShowInHistory. The rebuilt souvenir then picks
        /// up the current ActivateItemCommand.CanExecute result and the model's current souvenir.
        /// </summary>
        public void ResetSouvenir()
        {
            SouvenirOrNull = null;
            CreateSouvenir();
        }
    }
}
