/*
 * Relays suitcase download callbacks from the download service to a SuitCaseViewModel. It holds
 * the view model only through a weak reference, so each callback does nothing once the view model
 * has been collected; SetViewModel can point an existing delegate at a new instance. Finish,
 * failure and cancel also publish a SuitcaseStatusChangedMessage through the messenger. Failures
 * additionally show an error or flag an invalid sitting on the offline data view model.
 */
using System;
using ElbeRix.Flow.Client.Runtime.Suitcases;
using ElbeRix.Flow.Communication.Failures;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	public class SuitcaseViewModelDownloadDelegate: ISuitcaseDownloadDelegate
	{
		private WeakReference<SuitCaseViewModel> vmRef;
		private readonly Guid suitcaseIdentifier;
		private readonly OfflineDataViewModel offlineDataViewModel;

		public SuitcaseViewModelDownloadDelegate (SuitCaseViewModel vm, OfflineDataViewModel offlineDataViewModel)
		{
			this.SetViewModel (vm);
			// The identifier is copied so it stays available even after the view model is gone.
			this.suitcaseIdentifier = vm.Identifier;
			this.offlineDataViewModel = offlineDataViewModel;
		}

		public Guid SuitcaseIdentifier {
			get {
				return this.suitcaseIdentifier;
			}
		}

		public void SetViewModel (SuitCaseViewModel viewModel)
		{
			this.vmRef = new WeakReference<SuitCaseViewModel> (viewModel);
		}

		public void DownloadStarted (int totalCount)
		{
			SuitCaseViewModel viewModel;
			if(this.vmRef.TryGetTarget (out viewModel))
				viewModel.DownloadStarted (totalCount);
		}
			
		public void DownloadPartiallyCompleted (int index)
		{
			SuitCaseViewModel viewModel;
			if(this.vmRef.TryGetTarget (out viewModel))
				viewModel.DownloadPartiallyCompleted (index);
		}
			
		public void DownloadFinished (DateTime lastSync)
		{
			SuitCaseViewModel viewModel;
			if(this.vmRef.TryGetTarget (out viewModel)){
				viewModel.DownloadFinnished (lastSync);
				// The message is published only while the view model is alive.
				Mvx.Resolve<IMvxMessenger> ().Publish (new SuitcaseStatusChangedMessage (this, true, true));
			}
				
		}

		public void DownloadFailed(ElbeRix.Flow.Communication.Failures.FlowFailure message){


			string reason = string.Empty;
			string detailText = string.Empty;
			bool isInactiveSitting = false;

			// Server failures supply the reason and detail text and mark a lock failure as an
			// inactive sitting. Client failures supply only the reason and detail, and other
			// failure types leave both empty.
			var serverFailure = message as ElbeRix.Flow.Communication.Failures.FlowServerFailure;
			if (serverFailure != null){
				reason = serverFailure.Reason.ToString ();
				detailText = serverFailure.DetailText;
				isInactiveSitting = serverFailure.Reason == FlowServerFailureReason.UserDoesNotHaveLock;
			}else{
				var clientFailure = message as ElbeRix.Flow.Communication.Failures.FlowClientFailure;
				if(clientFailure != null){
					reason = clientFailure.Reason.ToString ();
					detailText = clientFailure.DetailText;
				}
			}				

			SuitCaseViewModel viewModel;
			if (this.vmRef.TryGetTarget (out viewModel)){

				var details = string.IsNullOrEmpty(detailText) ? string.Empty: "Reason:  " + detailText;
				// UI work is requested on the main thread. A lock failure only sets InvalidSitting
				// and shows no technical error.
				Mvx.Resolve<IMvxMainThreadDispatcher> ().RequestMainThreadAction (() => {
					if(isInactiveSitting){
						offlineDataViewModel.InvalidSitting = true;
					}else{
						Mvx.Resolve<ElbeRix.Flow.Client.MvvmCross.Services.Interfaces.IErrorService> ().ShowTechnicalError ("Offline download failed: " + reason, details, details, false);
					}
				});

				// This is called directly, not through the dispatcher, right after the UI action
				// is requested.
				viewModel.OnDownloadFailed ();
				Mvx.Resolve<IMvxMessenger> ().Publish (new SuitcaseStatusChangedMessage (this, false));
			}
		}

		public void DownloadCancelled (DateTime? previousDate)
		{
			SuitCaseViewModel viewModel;
			if (this.vmRef.TryGetTarget (out viewModel)){
				viewModel.DownloadCancelled (previousDate);
				Mvx.Resolve<IMvxMessenger> ().Publish (new SuitcaseStatusChangedMessage (this, false));
			}
		}
	}
}
