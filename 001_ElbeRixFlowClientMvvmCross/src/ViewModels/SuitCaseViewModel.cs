/*
 * Presents one offline suitcase: its title, icon, last sync time, sync state and download
 * progress. Syncronize registers a SuitcaseViewModelDownloadDelegate in the app-wide
 * SuitcaseDownloadDelegates map under the suitcase identifier and asks the wrapper service to
 * download. The delegate then calls the Download methods here as the download starts, progresses,
 * finishes, fails or is cancelled. Finish, failure and cancel reset progress and clear the syncing
 * flag, while finish, failure and CancelDownload also remove the map entry.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using Cirrious.CrossCore;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.Runtime.Suitcases;
using ElbeRix.Flow.Strings;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
	public class SuitCaseViewModel : MvxViewModel
	{
		#region Properties

		private readonly Suitcase suitcase;
		private readonly OfflineDataViewModel offlineDataViewModel;
		private readonly Translations translations;

		private bool isSyncronizing;
		private bool downloadFailed;
		private float totalDownloadCount;
		private float currentDownloadCount;

		public SuitCaseViewModel(Suitcase suitcase, OfflineDataViewModel offlineDataViewModel)
		{
			this.suitcase = suitcase;
			this.offlineDataViewModel = offlineDataViewModel;

			// This requires an active runtime session, because translations are read once here for
			// all sync text.
			this.translations = App.Instance.State.RuntimeSession.FlowSession.Translations;

			// LastSync is null when the suitcase has no contents yet.
			this.LastSync = suitcase.ContentsOrNull?.FillDate;

			// Cancel is enabled only while syncing, and IsSyncronizing's setter re-raises
			// CanExecuteChanged.
			this.CancelDownloadCommand = new MvxCommand(() => this.CancelDownload(), () => this.isSyncronizing);
		}

		public IconSpec IconSpec => new IconSpec(this.suitcase?.IconIdentifier, 1.0f);
		public string IconIdentifier
		{
			get
			{
				if (this.suitcase?.IconIdentifier == null)
					return null;

				return App.Instance.IconStorage.GetNativeIconPath(this.suitcase.IconIdentifier, 1.0f);
			}
		}

		public IMvxCommand CancelDownloadCommand { get; private set; }

		public DateTime? LastSync { get; private set; }
			
		#endregion
		#region Public methods
		public void Syncronize()
		{
			// only start syncing when there is no sitting paused
			if (!App.Instance.State.RuntimeSession.HasPausedOfflineJobs(this.Identifier))
			{
				this.IsSyncronizing = true;
				this.DownloadFailed = false;

				var wrapper = Mvx.Resolve<ISuitcaseWrapperService>();
				// The indexer replaces any earlier delegate for the same suitcase, so callbacks
				// reach this instance.
				App.Instance.SuitcaseDownloadDelegates[suitcase.Identifier] = new SuitcaseViewModelDownloadDelegate(this, this.offlineDataViewModel);
				wrapper.DownloadSuitcase(this.suitcase.Identifier);
			}
		}
			
		void CancelDownload()
		{
			Mvx.Resolve<ISuitcaseWrapperService>().CancelDownload(this.Identifier);
			this.IsSyncronizing = false;
			this.offlineDataViewModel.IsAllSyncCanceled();
			if (App.Instance.SuitcaseDownloadDelegates.ContainsKey(this.Identifier))
				App.Instance.SuitcaseDownloadDelegates.Remove(this.Identifier);
		}
		#endregion
		#region Presentation

		public Guid Identifier
		{
			get
			{
				return this.suitcase.Identifier;
			}
		}

		public string Title
		{
			get
			{
				return suitcase.Title;
			}
		}

		public bool IsSyncronizing
		{
			get
			{
				return this.isSyncronizing;
			}
			set
			{
				this.isSyncronizing = value;
				this.RaisePropertyChanged("IsSyncronizing");
				this.RaisePropertyChanged("SyncInfo");
				this.RaisePropertyChanged("StatusTextViewColor");
				// Command state changes go through the main thread, while the plain notices above
				// are raised on whichever thread sets the flag.
				this.InvokeOnMainThread(() => {
					this.CancelDownloadCommand.RaiseCanExecuteChanged();
				});
			}
		}

		public bool IsExpired => this.suitcase.ContentsOrNull?.IsExpired ?? false;

		public bool DownloadFailed
		{
			get
			{
				return this.downloadFailed;
			}
			set
			{
				this.downloadFailed = value;
				this.RaisePropertyChanged("DownloadFailed");
				this.RaisePropertyChanged("SyncInfo");
				this.RaisePropertyChanged("StatusTextViewColor");
				this.RaisePropertyChanged("HasDetailLabelIcon");
			}
		}

		/// <summary>
		/// The finish and failure handlers announce IsExpired, and DownloadFailed's setter
		/// announces this property.
		/// </summary>
		public bool HasDetailLabelIcon
		{
			get
			{
				return this.IsExpired || this.DownloadFailed;
			}
		}

		public string SyncInfo
		{
			get
			{
				return GetSyncInfoText();
			}
		}

		public string StatusTextViewColor => DownloadFailed ? "#FFA500" : "#B3000000";

		public float TotalDownloadCount
		{
			get
			{
				return this.totalDownloadCount;
			}
			set
			{
				this.totalDownloadCount = value;
				this.RaisePropertyChanged(() => this.TotalDownloadCount);
			}
		}

		public float CurrentDownloadCount
		{
			get
			{
				return this.currentDownloadCount;
			}
			private set
			{
				this.currentDownloadCount = value;
				this.RaisePropertyChanged(() => this.CurrentDownloadCount);
			}
		}

		string GetSyncInfoText()
		{
			// Order matters: failure text wins over expiry, and expiry wins over the plain date.
			if (this.DownloadFailed)
			{
				return translations.CouldNotDownload;
			}

			if (this.IsExpired)
			{
				// For an expired suitcase that was synced before, the text is the relative day, a
				// dash, then the please-sync text.
				if (LastSync.HasValue)
					return this.LastSync.Value.ToHumanRelativeDayString (this.translations) + " - " + this.translations.PleaseSync;
				else
					return string.Format ("{0} - ", this.LastSync) + this.translations.PleaseSync;
			}

			// For a suitcase that is synced and not expired, the text is the relative day plus the
			// short time from the "t" format, joined by a comma.
			if(LastSync.HasValue)
				return this.LastSync.Value.ToHumanRelativeDayString(this.translations) + ", " + this.LastSync.Value.ToString("t");

			if(!LastSync.HasValue)
				return null;

			return (this.LastSync ?? DateTime.MinValue).ToHumanRelativeDayString(this.translations);
		}

		public string DownloadProgressMessage
		{
			get
			{
				// A zero total, as before any DownloadStarted, yields an empty string and avoids
				// dividing by zero.
				if (TotalDownloadCount <= 0)
					return string.Empty;

				// The percentage truncates toward zero: 7 of 9 parts gives 77.7, shown as "77 %".
				return string.Format("{0} %", (int)(this.CurrentDownloadCount / this.TotalDownloadCount * 100));
			}
		}

		#endregion
		#region Download Events
		public void OnDownloadFailed()
		{
			this.CurrentDownloadCount = 0;
			this.IsSyncronizing = false;
			this.DownloadFailed = true;
			this.RaisePropertyChanged(() => this.IsExpired);

			// clear callbacks
			if (App.Instance.SuitcaseDownloadDelegates.ContainsKey(this.Identifier))
				App.Instance.SuitcaseDownloadDelegates.Remove(this.Identifier);
		}

		public void DownloadFinnished(DateTime lastSync)
		{
			// LastSync is set before IsSyncronizing, so the SyncInfo notice raised by that setter
			// already sees the new date.
			this.LastSync = lastSync;
			this.CurrentDownloadCount = 0;
			this.IsSyncronizing = false;
			this.DownloadFailed = false;
			this.RaisePropertyChanged(() => this.IsExpired);

			// clear callbacks
			if (App.Instance.SuitcaseDownloadDelegates.ContainsKey(this.Identifier))
				App.Instance.SuitcaseDownloadDelegates.Remove(this.Identifier);
		}

		public void DownloadPartiallyCompleted(int index)
		{
			// index is used directly as the completed count.
			this.CurrentDownloadCount = index;
			this.IsSyncronizing = true;
			this.RaisePropertyChanged("DownloadProgressMessage");
		}

		public void DownloadStarted(int totalCount)
		{
			this.CurrentDownloadCount = 0;
			// Resetting the count before setting the total keeps the percentage at 0 % for the new
			// run.
			this.TotalDownloadCount = totalCount;
			this.IsSyncronizing = true;
			this.RaisePropertyChanged("DownloadProgressMessage");
		}

		public void DownloadCancelled(DateTime? previousSync)
		{
			// This restores the date passed in by the delegate. Unlike finish and failure, it
			// leaves the delegate map entry in place.
			this.LastSync = previousSync;
			this.CurrentDownloadCount = 0;
			this.DownloadFailed = false;
			this.IsSyncronizing = false;
		}
		#endregion
	}
}
