/*
 * Holds the state of the pinned-steps panel: its size, which is one of Hidden, OneThird and
 * HalfScreen, and which pinned step is open. Commands move the size between those stages, and they
 * set or toggle the expanded step. The size and expanded-step setters then re-raise every flag and
 * text built on them, so bound views redraw. The caller hands in the pinned collection and keeps
 * sharing it, so adds and removes made elsewhere reach the view only through the CollectionChanged
 * subscription. OnRotation lets a view force the pinned state to be read again.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using System;
using System.Linq;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public class ContextualViewModel : MvxViewModel
    {
        public ContextualViewModel(ResettableCollection<PinnedUserStepViewModel> pinnedSteps)
        {
            PinnedSteps = pinnedSteps;
            // The panel opens at HalfScreen only when there are pinned steps at construction; with an
            // empty collection it starts at Hidden.
            CurrentPinnedSize = HasPinnedSteps ? PinnedSize.HalfScreen : PinnedSize.Hidden;
            InitializeCommands();
            // HasPinnedSteps and the flags built on it are computed from the collection, so bindings
            // only learn of adds and removes through this handler.
            PinnedSteps.CollectionChanged += PinnedSteps_CollectionChanged;
        }

        /// <summary>
        /// Only notifications are raised here; CurrentPinnedSize is left alone, so after the last
        /// pinned step is removed the size keeps its value while IsSmallerButtonVisible and
        /// IsMinimalPinnedBarVisible both turn false.
        /// </summary>
        void PinnedSteps_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => HasPinnedSteps);
            RaisePropertyChanged(() => IsSmallerButtonVisible);
            RaisePropertyChanged(() => IsMinimalPinnedBarVisible);
        }

        private void InitializeCommands()
        {
            // The two step commands differ: this one always expands the given step, so picking the
            // open step again keeps it open, while the phone variant toggles and closes it.
            TogglePinnedStepCommand = new MvxCommand<PinnedUserStepViewModel>(ExecuteTogglePinnedStepCommand);
            TogglePhonePinnedStepCommand = new MvxCommand<PinnedUserStepViewModel>(pinnedStep => TogglePinnedStep(pinnedStep));
            
            // Traced from Hidden: Bigger gives OneThird, Bigger again gives HalfScreen, Smaller
            // gives OneThird, Smaller again gives Hidden.
            BiggerPinnedCommand = new MvxCommand(() =>
            {
                // From Hidden the panel grows one stage to OneThird; from any other size it goes
                // straight to HalfScreen.
                CurrentPinnedSize = CurrentPinnedSize == PinnedSize.Hidden ? PinnedSize.OneThird : PinnedSize.HalfScreen;
            });
            // Can run only while the size is Hidden, and then gives the same OneThird that
            // BiggerPinnedCommand gives from Hidden.
            BiggerFromHiddenCommand = new MvxCommand(() =>
            {
                CurrentPinnedSize = PinnedSize.OneThird;
            }, () => CurrentPinnedSize == PinnedSize.Hidden);
            SmallerPinnedCommand = new MvxCommand(() =>
            {
                // HalfScreen shrinks to OneThird; every other size, OneThird included, collapses to
                // Hidden.
                CurrentPinnedSize = CurrentPinnedSize == PinnedSize.HalfScreen ? PinnedSize.OneThird : PinnedSize.Hidden;
            });
        }

        ResettableCollection<PinnedUserStepViewModel> pinnedSteps;
        /// <summary>
        /// The setter is private and raises no notification; it is only assigned in the
        /// constructor.
        /// </summary>
        public ResettableCollection<PinnedUserStepViewModel> PinnedSteps
        {
            get { return pinnedSteps;}
            private set
            {
                pinnedSteps = value;
            }
        }

        private string darkerThemeColor;

        public string DarkerThemeColor
        {
          get { return darkerThemeColor; }
          set
          {
            darkerThemeColor = value;
            RaisePropertyChanged(() => DarkerThemeColor);
          }
        }

        /// <summary>
        /// Raises notifications for three members without changing any value, so bindings read them
        /// again; the size-dependent flags are not included.
        /// </summary>
        public void OnRotation()
        {
            RaisePropertyChanged(() => HasPinnedSteps);
            RaisePropertyChanged(() => HasExpandedPinnedStep);
            RaisePropertyChanged(() => PinnedSteps);
        }

        /// <summary>
        /// Passing the step that is already expanded clears the selection; any other step becomes
        /// expanded, and passing null always leaves none expanded.
        /// </summary>
        private void TogglePinnedStep(PinnedUserStepViewModel pinnedStep)
        {
            if (ExpandedPinnedStep == pinnedStep)
            {
                ExpandedPinnedStep = null;
            }
            else
            {
                ExpandedPinnedStep = pinnedStep;
            }
            
        }

        public string SmallerText
        {
            get
            {
                // At HalfScreen the smaller button reads as "small"; at any other size it reads as
                // "hide".
                return CurrentPinnedSize == PinnedSize.HalfScreen ? App.Instance.State.Session.Translations.Small.ToUpperInvariant() : App.Instance.State.Session.Translations.Hide.ToUpperInvariant();
            }
        }

        public String BiggerText
        {
            get
            {
                return App.Instance.State.Session.Translations.Big.ToUpperInvariant();
            }
        }

        private PinnedUserStepViewModel expandedPinnedStep;
        /// <summary>
        /// The previous step is un-marked before the new one is marked, so steps set through here
        /// have at most one IsExpanded true; setting the same step again flips it false then true.
        /// </summary>
        public PinnedUserStepViewModel ExpandedPinnedStep
        {
            get { return expandedPinnedStep; }
            set
            {
                if (expandedPinnedStep != null)
                    expandedPinnedStep.IsExpanded = false;

                expandedPinnedStep = value;

                if (expandedPinnedStep != null)
                    expandedPinnedStep.IsExpanded = true;

                RaisePropertyChanged(() => ExpandedPinnedStep);
                RaisePropertyChanged(() => HasExpandedPinnedStep);
            }
        }


        /// <summary>
        /// True only at OneThird; at HalfScreen there is no larger stage, and at Hidden the minimal
        /// bar covers the case with pinned steps.
        /// </summary>
        public bool IsBiggerButttonVisible
        {
            get
            {
                return CurrentPinnedSize == PinnedSize.OneThird;
            }
        }
        /// <summary>
        /// With pinned steps exactly one of this flag and IsMinimalPinnedBarVisible is true,
        /// depending on whether the size is Hidden; with none both are false.
        /// </summary>
        public bool IsSmallerButtonVisible
        {
            get
            {
                return HasPinnedSteps && CurrentPinnedSize != PinnedSize.Hidden;
            }
        }

        public bool IsMinimalPinnedBarVisible
        {
            get
            {
                return CurrentPinnedSize == PinnedSize.Hidden && HasPinnedSteps;
            }
        }


        public bool HasPinnedSteps
        {
            get
            {
                // A null collection yields false instead of throwing.
                return PinnedSteps?.Any() == true;
            }
        }

        public bool HasExpandedPinnedStep
        {
            get
            {
                return ExpandedPinnedStep != null;
            }
        }
        

        public IMvxCommand TogglePinnedStepCommand { get; private set; }
        public IMvxCommand TogglePhonePinnedStepCommand { get; private set; }
        public IMvxCommand BiggerPinnedCommand { get; private set; }
        public IMvxCommand SmallerPinnedCommand { get; private set; }

        public IMvxCommand BiggerFromHiddenCommand { get; private set; }

        PinnedSize currentPinnedSize;

        void ExecuteTogglePinnedStepCommand(PinnedUserStepViewModel pinnedStep)
        {
            ExpandedPinnedStep = pinnedStep;      
        }

        public PinnedSize CurrentPinnedSize
        {
            get
            {
                return currentPinnedSize;
            }
            set
            {
                // The notifications are raised even when the value is unchanged, covering every
                // member that reads the size plus the pinned-state members.
                currentPinnedSize = value;
                RaisePropertyChanged(() => CurrentPinnedSize);

                RaisePropertyChanged(() => IsBiggerButttonVisible);
                RaisePropertyChanged(() => IsSmallerButtonVisible);
                RaisePropertyChanged(() => IsMinimalPinnedBarVisible);
                RaisePropertyChanged(() => HasPinnedSteps);
                RaisePropertyChanged(() => SmallerText);
                RaisePropertyChanged(() => BiggerFromHiddenCommand);
                RaisePropertyChanged(() => PinnedSteps);
            }
        }

        
    }
}
