// Stand-in for the phone platform: its view dispatcher and presenter, keeping a history of screens as text.
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;

namespace ElbeRix.Flow.Host
{
	/// <summary>A shown view model, with the parameters it was shown with; modal when a ModalPresentationHint came before it.</summary>
	public class Screen : IMvxView
	{
		public Screen(IMvxViewModel viewModel, bool modal, IMvxBundle parameters)
		{
			ViewModel = viewModel;
			Modal = modal;
			Parameters = parameters;
		}

		public IMvxViewModel ViewModel { get; private set; }

		public bool Modal { get; private set; }

		public IMvxBundle Parameters { get; private set; }
	}

	/// <summary>What the platform keeps of a screen while the process is gone.</summary>
	public class SavedScreen
	{
		public string Type { get; set; }

		public bool Modal { get; set; }

		public IDictionary<string, string> Parameters { get; set; }

		public IDictionary<string, string> State { get; set; }
	}

	/// <summary>
	/// Carries out navigation on the UI thread. A ClearHistoryPresentationHint makes the next shown
	/// view model the only one; executions and sub-task screens (item creation, check list) shown
	/// while a MainExecutionWrapperViewModel is open go onto that wrapper's stack, as the platform's
	/// presenter does, and leave it when they are closed.
	/// </summary>
	public class Presenter : MvxSingleton<IMvxMainThreadDispatcher>, IMvxViewDispatcher, ITopActivityViewConverter
	{
		private readonly UiThread ui;
		private readonly Action<IMvxViewModel> screenChanged;
		private readonly List<Screen> history = new List<Screen>();
		private bool clearOnNextShow;
		private bool nextModal;

		public Presenter(UiThread ui, Action<IMvxViewModel> screenChanged)
		{
			this.ui = ui;
			this.screenChanged = screenChanged;
		}

		public Screen TopScreen
		{
			get { lock (history) return history.LastOrDefault(); }
		}

		public bool RequestMainThreadAction(Action action)
		{
			if (ui.IsCurrent)
				action();
			else
				ui.Post(_ => action(), null);
			return true;
		}

		public bool ShowViewModel(MvxViewModelRequest request)
		{
			return RequestMainThreadAction(() => Show(request));
		}

		public bool ChangePresentation(MvxPresentationHint hint)
		{
			return RequestMainThreadAction(() =>
			{
				if (hint is ClearHistoryPresentationHint)
					clearOnNextShow = true;
				else if (hint is ModalPresentationHint)
					nextModal = true;
				else if (hint is MvxClosePresentationHint)
					Close(((MvxClosePresentationHint)hint).ViewModelToClose);
			});
		}

		/// <summary>The latest presenter's top screen, for App's timers keep the presenter of the host that made App.</summary>
		public IMvxView GetTopActivityView() => ((Presenter)Instance).TopScreen;

		/// <summary>The platform's back button: the top screen goes (a sub-task screen on top of the wrapper's stack, else the screen).</summary>
		public void Back()
		{
			var top = TopScreen;
			var wrapper = top?.ViewModel as MainExecutionWrapperViewModel;
			if (wrapper != null && wrapper.ViewModelStack.Count > 0 && wrapper.ViewModelStack.Peek() is SubTaskViewModel)
				Close(wrapper.ViewModelStack.Peek());
			else if (top != null)
				Remove(top.ViewModel);
		}

		/// <summary>The screens and the state each view model saves, as the platform keeps them when the process ends.</summary>
		public List<SavedScreen> Save()
		{
			lock (history)
				return history.Select(s =>
				{
					var state = new MvxBundle();
					s.ViewModel.SaveState(state);
					return new SavedScreen { Type = s.ViewModel.GetType().AssemblyQualifiedName, Modal = s.Modal, Parameters = s.Parameters?.Data, State = state.Data };
				}).ToList();
		}

		/// <summary>After a restart: each screen again from the parameters it was shown with, then its saved state.</summary>
		public void Restore(IEnumerable<SavedScreen> screens)
		{
			foreach (var saved in screens)
			{
				var viewModel = (IMvxViewModel)Mvx.IocConstruct(Type.GetType(saved.Type, true));
				var parameters = new MvxBundle(saved.Parameters);
				lock (history)
					history.Add(new Screen(viewModel, saved.Modal, parameters));
				viewModel.Init(parameters);
				viewModel.ReloadState(new MvxBundle(saved.State));
				viewModel.Start();
			}
			screenChanged(TopScreen?.ViewModel);
		}

		private void Show(MvxViewModelRequest request)
		{
			var wrapper = Wrapper(w => true);
			if (request.ViewModelType == typeof(ExecutionViewModel) && wrapper != null)
			{
				wrapper.AddExecutionOrNull(request.ParameterBundle);
				screenChanged(wrapper);
				return;
			}

			var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
			if (viewModel is SubTaskViewModel && wrapper != null)
			{
				viewModel.Init(request.ParameterBundle);
				viewModel.Start();
				wrapper.ViewModelStack.Push((MvxViewModel)viewModel);
				screenChanged(wrapper);
				return;
			}

			lock (history)
			{
				if (clearOnNextShow)
					history.Clear();
				history.Add(new Screen(viewModel, nextModal, request.ParameterBundle));
			}

			clearOnNextShow = nextModal = false;
			viewModel.Init(request.ParameterBundle);
			viewModel.Start();
			screenChanged(viewModel);
		}

		private void Close(IMvxViewModel viewModel)
		{
			var wrapper = Wrapper(w => w.ViewModelStack.Contains(viewModel));
			if (wrapper == null)
			{
				Remove(viewModel);
				return;
			}

			if (wrapper.ViewModelStack.Peek() == viewModel && viewModel is ExecutionViewModel)
				wrapper.RemoveExecution();
			else if (wrapper.ViewModelStack.Peek() == viewModel)
				wrapper.ViewModelStack.Pop();
			if (wrapper.ViewModelStack.Count == 0)
				Remove(wrapper);
			else
				screenChanged(wrapper);
		}

		private void Remove(IMvxViewModel viewModel)
		{
			lock (history)
				history.RemoveAll(s => s.ViewModel == viewModel);
			screenChanged(TopScreen?.ViewModel);
		}

		private MainExecutionWrapperViewModel Wrapper(Func<MainExecutionWrapperViewModel, bool> condition)
		{
			lock (history)
				return history.Select(s => s.ViewModel).OfType<MainExecutionWrapperViewModel>().LastOrDefault(condition);
		}
	}
}
