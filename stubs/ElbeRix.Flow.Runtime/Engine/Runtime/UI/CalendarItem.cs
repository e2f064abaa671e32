// Stand-in for the maker's workflow engine: grid rows shown by day; column 0 holds each row's date.
using System.Globalization;
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class CalendarItem : GridItem
	{
		HashSet<DateTime> daysWithRows;

		public DateTime SelectedDate { get; set; } = DateTime.Today;
		public DateTime? StartDate { get; set; }
		public DateTime? EndDate { get; set; }

		/// <summary>Days of the week that cannot be chosen.</summary>
		[JsonProperty]
		internal List<DayOfWeek> BlockedDays { get; set; } = new List<DayOfWeek>();

		/// <summary>Days before today are shown but not changed.</summary>
		[JsonProperty]
		internal bool PastIsReadOnly { get; set; }

		/// <summary>The columns an entry shows as its large and its small text.</summary>
		[JsonProperty]
		internal int LargeTextColumn { get; set; } = 1;

		[JsonProperty]
		internal int SmallTextColumn { get; set; } = 2;

		/// <summary>The selected day's sum of each numeric column.</summary>
		[JsonIgnore]
		public List<SubworkflowErrandBlurb> Blurbs { get; private set; } = new List<SubworkflowErrandBlurb>();

		public bool IsBlockedDay(DateTime day) => BlockedDays.Contains(day.DayOfWeek) || day.Date < StartDate || day.Date > EndDate;

		public bool IsReadOnlyDay(DateTime day) => PastIsReadOnly && day.Date < DateTime.Today;

		public string GetUnderlineStyleForDay(DateTime day) => day.Date == DateTime.Today ? Style : null;

		public string GetStarringStyleForDay(DateTime day)
		{
			if (daysWithRows == null)
				UpdateCachedDayEntries();
			return daysWithRows.Contains(day.Date) ? Style : null;
		}

		public string GetLargeItemText(GridRow row) => row[LargeTextColumn].DisplayText;

		public string GetSmallItemText(GridRow row) => row[SmallTextColumn].DisplayText;

		public void UpdateCachedDayEntries()
		{
			daysWithRows = new HashSet<DateTime>(Rows.VisibleRows.Select(DayOf).Where(d => d != null).Select(d => d.Value));
		}

		public void RecalculateBlurbs()
		{
			var rows = Rows.VisibleRows.Where(r => DayOf(r) == SelectedDate.Date).ToList();
			Blurbs = Columns.Select((c, i) => (c, i)).Where(c => c.c.Kind == "Numeric" && c.c.IsVisible)
				.Select(c => new SubworkflowErrandBlurb { Key = c.c.Title, Value = rows.Sum(r => r[c.i].AsNumeric().Value ?? 0).ToString(CultureInfo.CurrentCulture) })
				.ToList();
		}

		internal override void Attach(Job job)
		{
			base.Attach(job);
			RecalculateBlurbs();
		}

		static DateTime? DayOf(GridRow row) => DateTime.TryParse(row[0].DisplayText, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day) ? day.Date : (DateTime?)null;
	}
}
