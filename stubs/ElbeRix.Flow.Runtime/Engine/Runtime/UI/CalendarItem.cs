namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class CalendarItem : InputInteractionItem
	{
		public bool AllowAdd { get; set; }
		public bool AllowDelete { get; set; }
		public GridRow AppendRow() { throw new NotImplementedException(); }
		public IEnumerable<SubworkflowErrandBlurb> Blurbs { get; set; }
		public void DeleteRow(Guid identifier) { throw new NotImplementedException(); }
		public DateTime? EndDate { get; set; }
		public string GetLargeItemText(GridRow row) { throw new NotImplementedException(); }
		public string GetSmallItemText(GridRow row) { throw new NotImplementedException(); }
		public string GetStarringStyleForDay(DateTime time) { throw new NotImplementedException(); }
		public string GetUnderlineStyleForDay(DateTime time) { throw new NotImplementedException(); }
		public bool IsBlockedDay(DateTime time) { throw new NotImplementedException(); }
		public bool IsReadOnlyDay(DateTime rowDate) { throw new NotImplementedException(); }
		public string Prompt { get; set; }
		public void RecalculateBlurbs() { throw new NotImplementedException(); }
		public GridRowCollectionUnnamed Rows { get; set; }
		public DateTime SelectedDate { get; set; }
		public DateTime? StartDate { get; set; }
		public object Style { get; set; }
		public void UpdateCachedDayEntries() { throw new NotImplementedException(); }
	}
}
