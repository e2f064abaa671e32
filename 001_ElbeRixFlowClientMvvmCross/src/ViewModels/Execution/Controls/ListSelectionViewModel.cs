/*
 * Adapts a list selection step item for binding: it exposes the prompt, the selected row's texts
 * and style, and grouped rows that the view can toggle. Selection state lives in the model's Rows.
 * RowViewModel writes IsSelected straight through to the underlying row, while SetModelValue
 * replaces the whole set of selected indices. In single-select mode, LargeText, SmallText and
 * Style come from the first selected row; in multi-select mode the view shows the selection hint
 * and empty secondary text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Engine.Runtime;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Client.Persistence;
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Strings;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Framework.Json;
using System.Collections;
using Newtonsoft.Json;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class ListSelectionViewModel : InputControlViewModelBase<IEnumerable<int>>
    {
        bool _canAutoShow = true;
        string _searchterm;

        #region IInputViewModel
        /// <summary>
        /// Kept separate from AutoShow, which starts from the model's AutoShow flag; CanAutoShow
        /// starts as true and is not tied to the model.
        /// </summary>
        public bool CanAutoShow
        {
            get
            {
                return _canAutoShow;
            }
            set
            {
                _canAutoShow = value;
            }
        }
        #endregion

        public ListSelectionViewModel(ListSelectionItem model, StepViewModelBase container) : base(model, container)
        {
            AutoShow = model.AutoShow;
        }

        public Translations Translations { get { return App.Instance.State.Session.Translations; } }

        public new ListSelectionItem Model { get { return (ListSelectionItem)base.Model; } }

        public void SetModelValue(IEnumerable<int> rows)
        {
            ModelValue = rows;
        }

        protected override IEnumerable<int> ModelValue
        {
            get
            {
                return Model.Rows.SelectedIndices;
            }
            set
            {
                // Copying into a HashSet drops duplicates, so indices {2, 2, 5} are stored as {2,
                // 5}. Only IsAcceptable is notified, so bound text such as LargeText is not
                // refreshed by this setter.
                Model.Rows.SelectedIndices = new HashSet<int>(value);
                RaisePropertyChanged(() => IsAcceptable);
            }
        }

        public bool IsShowingSelectionDialog { get; set; }

        public bool DidShowSelectionDialog { get; set; }

        public string Label
        {
            get
            {
                return Model.Prompt;
            }
        }

        /// <summary>
        /// In multi-select mode the hint is returned even when rows are selected; in single-select
        /// mode it is returned only when nothing is selected.
        /// </summary>
        public string LargeText
        {
            get
            {
                if (MultiSelect)
                {
                    return App.Instance.State.Session.Translations.SelectionHint;
                }

                if (!Model.Rows.SelectedRows.Any())
                {
                    return App.Instance.State.Session.Translations.SelectionHint;
                }

                return Model.Rows.FirstSelectedRow.LargeText;
            }
        }

        public string SmallText
        {
            get
            {
                if (MultiSelect) return string.Empty;
                if (!Model.Rows.SelectedRows.Any()) return string.Empty;

                return Model.Rows.FirstSelectedRow.SmallText;
            }
        }

        public string NoItemSelectedMessage
        {
            get { return App.Instance.State.Session.Translations.NoItemSelected; }
        }

        public string Style
        {
            get
            {
                if (MultiSelect) return string.Empty;
                if (!Model.Rows.SelectedRows.Any()) return string.Empty;

                return Model.Rows.FirstSelectedRow.Style;
            }
        }

        public bool MultiSelect
        {
            get { return Model.MultiSelect; }
        }

        /// <summary>
        /// Grey while no row is selected and blue once any row is selected, in both selection
        /// modes.
        /// </summary>
        public string LargeLabelColor
        {
            get
            {
                if (!Model.Rows.SelectedRows.Any()) return "#AAAAAA";
                return "#00AAE5";
            }
        }

        public bool AutoShow { get; set; }

        /// <summary>
        /// Clears the stored search term to empty rather than to null.
        /// </summary>
        public void ResetFilter()
        {
            _searchterm = string.Empty;
        }

        public override bool Completable
        {
            get { return true; }
        }

        /// <summary>
        /// The term is only stored; nothing in this class filters rows by it.
        /// </summary>
        public string SearchTerm
        {
            get { return _searchterm; }
            set
            {
                _searchterm = value;
            }
        }

        public IEnumerable<GroupViewModel> ListGroups
        {
            get
            {
                // Builds new group and row wrappers on every read, so the wrappers are not cached.
                // Changes made through them still persist, because they reach the model rows
                // directly.
                return Model.Rows.Groups.Select(g => new GroupViewModel(g.Text, g.Rows.Select(r => new RowViewModel(r)).ToList()));
            }
        }

        public IEnumerable<RowViewModel> SelectedRows
        {
            get
            {
                // Also builds new wrappers on every read, in the order SelectedRows yields the
                // rows.
                return Model.Rows.SelectedRows.Select(r => new RowViewModel(r));
            }
        }

        public class GroupViewModel
        {
            public GroupViewModel(string text, List<RowViewModel> rows)
            {
                this.Text = text;
                this.Rows = rows;
            }

            public string Text { get; private set; }
            public List<RowViewModel> Rows { get; private set; }
        }

        public class RowViewModel
        {
            private SelectableListRow row;
            public RowViewModel(SelectableListRow row)
            {
                this.row = row;
            }

            public string LargeText { get { return this.row.LargeText; } }
            public string SmallText { get { return row.SmallText; } }
            public string Style { get { return row.Style; } }

            /// <summary>
            /// Index comes from the row's own RowIndex, not from its position in the group list.
            /// </summary>
            public int Index { get { return this.row.RowIndex; } }

            public bool IsSelected
            {
                get { return row.IsSelected; }
                set { row.IsSelected = value; }
            }
        }
    }
}
