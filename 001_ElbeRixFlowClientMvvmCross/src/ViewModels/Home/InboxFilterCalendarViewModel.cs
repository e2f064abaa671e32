/*
 * Drives a month calendar that filters the inbox by date. The constructor strips the time from the
 * highlighted dates, starts from the parent's selected date or the current time, and shows that
 * date's month. Setting SelectedDate hands the date straight to the parent's ReloadInboxForDate.
 * The two commands move the shown month back or forward and raise a change notification for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Home
{
	public class InboxFilterCalendarViewModel : MvxViewModel
	{
		private DateTime currentMonth;
		private InboxViewModel parent;
		private DateTime selectedDate;

		public InboxFilterCalendarViewModel (InboxViewModel parent, IEnumerable<DateTime> highlightedDates)
		{
			this.parent = parent;

			// We remove the time
			var dates = highlightedDates.ToList ();

			HighlightedDates = new List<DateTime> ();
			foreach (var date in dates)
			{
				// Keeps the date and its Kind but sets the time to midnight, e.g. 14:30 on some
				// day becomes 00:00 on that same day.
				HighlightedDates.Add (new DateTime (date.Year, date.Month, date.Day, 0, 0, 0, 0, date.Kind));
			}

			// The selected date keeps its time of day; only the shown month is cut to its first
			// day.
			this.selectedDate = parent.SelectedDate.HasValue ? parent.SelectedDate.Value : DateTime.Now;
			this.currentMonth = new DateTime (this.selectedDate.Year, this.selectedDate.Month, 1);

			InitializeCommands ();
		}

		public DateTime CurrentMonth
		{
			get { return this.currentMonth; }
			set
			{
				this.currentMonth = value;
				RaisePropertyChanged ("CurrentMonth");
			}
		}

		public List<DateTime> HighlightedDates { get; private set; }

		public DateTime SelectedDate
		{
			get { return this.selectedDate; }
			set
			{
				this.selectedDate = value;
				// No change notification is raised here; the parent reloads the inbox for the new
				// date.
				parent.ReloadInboxForDate (value);
			}
		}

		public IMvxCommand PreviousMonthCommand { get; private set; }

		public IMvxCommand NextMonthCommand { get; private set; }

		private void InitializeCommands()
		{
			PreviousMonthCommand = new MvxCommand (() => 
				{
					
					// AddMonths rolls over years, so January minus one month gives December of the
					// previous year.
					this.CurrentMonth = this.currentMonth.AddMonths (-1);
				}, () => true);

			NextMonthCommand = new MvxCommand (() => 
				{
					CurrentMonth = this.currentMonth.AddMonths (1);
				}, () => true);
		}
	}
}
