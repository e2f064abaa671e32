/*
 * Turns one runtime workflow menu into bindable view model collections. These hold the categories
 * that contain at least one visible item and the visible uncategorized items, each built once in
 * the constructor. The selection and context-menu commands are taken from the home view model, so
 * every menu routes actions through the same handlers. AllItems and SubItemsCount are computed on
 * each access, and only IsExpanded raises change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.Runtime.Menu;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
    public class WorkflowMenuViewModel : WorkflowMenuItemViewModel
    {
        private readonly WorkflowMenu menu;

        public WorkflowMenuViewModel(WorkflowMenu menu, RuntimeSessionExceptionHandlingBus sessionBus, HomeViewModel homeViewModel)
        {
            this.menu = menu;
            WorkflowCategories = new ResettableCollection<WorkflowCategoryViewModel>();
            UncategorizedItems = new ResettableCollection<WorkflowMenuItemViewModel>();
            MenuTitle = menu.Title;
            ItemSelectedCommand = homeViewModel.ItemSelectedCommand;
            ItemContextualMenuCommand = homeViewModel.ItemContextualMenuCommand;
            // Both collections are filled only here, so they reflect the menu as it was at
            // construction.
            InitWorkflowCategories(menu.Categories, sessionBus);
            InitUncategorizedItems(menu.UncategorizedItems, sessionBus);
        }

        public Guid Identifier
        {
            get { return menu.Identifier; }
        }

        /// <summary>
        /// Returns a new list on each call: category items first, in category order, then
        /// uncategorized items.
        /// </summary>
        public List<WorkflowMenuItemViewModel> AllItems
        {
            get
            {
                return WorkflowCategories
                    .SelectMany(c => c.Items)
                    .Concat(UncategorizedItems)
                    .ToList();
            }
        }

        public ResettableCollection<WorkflowCategoryViewModel> WorkflowCategories { get; private set; }
        public ResettableCollection<WorkflowMenuItemViewModel> UncategorizedItems { get; private set; }

        public string MenuTitle { get; private set; }

        private bool isExpanded;

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }
        public IMvxCommand ItemSelectedCommand { get; private set; }
        public IMvxCommand ItemContextualMenuCommand { get; private set; }


        /// <summary>
        /// Read from the underlying menu, not from the filtered item view models.
        /// </summary>
        public IEnumerable<string> IconStrings { get { return menu.AllIconStrings; } }
        /// <summary>
        /// Counts the categories as well as their items. For example, two categories with 3 and 1
        /// items plus 2 uncategorized items give 2 + 2 + 4 = 8.
        /// </summary>
        public int SubItemsCount
        {
            get
            {
                return
                    UncategorizedItems.Count +
                    WorkflowCategories.Count +
                    WorkflowCategories.Sum(c => c.Items.Count);
            }
        }

        private void InitWorkflowCategories(IEnumerable<Category> categories, RuntimeSessionExceptionHandlingBus sessionBus)
        {
            // Categories with no visible item are dropped, and each kept category object is passed
            // on whole.
            WorkflowCategories.Reset(
                categories
                .Where(c => c.Items.Any(i => i.IsVisible))
                .Select(c => new WorkflowCategoryViewModel(c, sessionBus)));
        }

        private void InitUncategorizedItems(IEnumerable<WorkflowMenuItem> items, RuntimeSessionExceptionHandlingBus sessionBus)
        {
            // Visible items become startable-workflow view models when they are StartableWorkflow
            // and inbox view models otherwise. The cast to the base type lets the conditional
            // unify both branches.
            UncategorizedItems.Reset(
               items
                .Where(i => i.IsVisible)
                .Select(i => i is StartableWorkflow
                    ? (WorkflowMenuItemViewModel)new StartableWorkflowViewModel(i as StartableWorkflow)
                    : new InboxMenuItemViewModel(i as Inbox, sessionBus)));
        }
    }
}
