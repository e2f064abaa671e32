/*
 * Shows a grid in fullscreen by taking the GridViewModel published through App.Instance.GridProxy
 * during bundle initialisation and exposing that grid's own commands. Adding, selecting and
 * deleting rows therefore act on the same grid instance as the inline view.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.Location;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.Persistence;
using ElbeRix.Flow.Engine;
using ElbeRix.Flow.Engine.Runtime;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView
{
    public class GridFullscreenViewModel : MvxViewModel
    {
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);
            // The grid comes from the static proxy, not from bundle values, and must be assigned
            // before InitCommands reads its commands.
            GridViewModel = App.Instance.GridProxy;
            InitCommands();
        }

        private void InitCommands()
        {
            AddRowCommand = GridViewModel.AddRowCommand;
            SelectAllCommand = GridViewModel.SelectAllCommand;
            SelectRowCommand = GridViewModel.SelectRowCommand;
            DeleteRowCommand = GridViewModel.DeleteSelectedRowsCommand;
        }

        public GridViewModel GridViewModel { get; private set; }

        public IMvxCommand AddRowCommand { get; private set; }
        public IMvxCommand DeleteRowCommand { get; private set; }
        public IMvxCommand SelectAllCommand { get; private set; }
        public IMvxCommand SelectRowCommand { get; private set; }

        public void Close()
        {
            base.Close(this);
        }
    }
}
