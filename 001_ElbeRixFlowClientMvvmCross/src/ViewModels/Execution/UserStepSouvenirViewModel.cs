/*
 * Builds the summary line shown for a finished user step. It holds the souvenir text, its blurbs
 * as one string, the time and a command for moving back to the step. A colour string tells whether
 * moving back is allowed.
 */
using System;
using System.Linq;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Engine.Runtime;
using ElbeRix.Flow.Strings;
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution
{
    public class UserStepSouvenirViewModel : MvxNotifyPropertyChanged
    {
        private Translations translations;

        public UserStepSouvenirViewModel(UserStepSouvenir souvenir, bool canMoveBackTo, IMvxCommand activateItemCommand, UserStepViewModel userStepViewModel, string timeString)
        {
            translations = App.Instance.State.RuntimeSession.FlowSession.Translations;
            // A null souvenir or a blank text takes the else branch.
            if (!string.IsNullOrWhiteSpace(souvenir?.Text))
            {
                Visible = true;
                Text = souvenir.Text;
                // Each blurb becomes "key: value", and the blurbs are separated by a blank line;
                // for blurbs A=1 and B=2 the result is "A: 1", two newlines, then "B: 2".
                BlurbText = String.Join(Environment.NewLine + Environment.NewLine, souvenir.Blurbs.Select(x => x.Key + ": " + x.Value).ToArray()); 
            }
            else
            {
                Visible = false;
                // The item is hidden and shows the generic translated label; BlurbText stays null.
                Text = this.translations.UserStepSouvenir;
            }

            MoveBackCommand = activateItemCommand;
            CanMoveBackTo = canMoveBackTo;
            Parent = userStepViewModel;
            

            TimeString = timeString;
        }

        public string TimeString { get; private set; }

        public string Text { get; private set; }

        public string BlurbText { get; private set; }

        public bool Visible { get; private set; }

        public IMvxCommand MoveBackCommand { get; private set; }

        public bool CanMoveBackTo { get; private set; }

        // iOS
        public string TextColor
        {
            // A six-digit hex colour string without a leading "#": 555555 when moving back is not
            // allowed, otherwise 00AAE5.
            get
            {
                if (!CanMoveBackTo)
                    return "555555";
                else
                    return "00AAE5";
            }
        }

        public string AndroidTextColor
        {
            get
            {
                // The same colour with "#" prefixed.
                return "#" + TextColor;
            }
        }

        public UserStepViewModel Parent
        {
            get;
            private set;
        }
    }
}
