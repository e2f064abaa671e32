// Stand-in for the maker's client runtime: an offline data package the user can download.
namespace ElbeRix.Flow.Client.Runtime.Suitcases
{
	public class Suitcase
	{
		readonly RuntimeSession session;
		readonly SharedSuitcase suitcase;

		internal Suitcase(RuntimeSession session, SharedSuitcase suitcase)
		{
			this.session = session;
			this.suitcase = suitcase;
		}

		public Guid Identifier => suitcase.Identifier;

		public string Title => session.Text(suitcase.Title);

		public string IconIdentifier => suitcase.IconIdentifier;

		/// <summary>The downloaded contents, or null before the first download.</summary>
		public SuitcaseContents ContentsOrNull
		{
			get
			{
				lock (session.Data)
					return session.Data.SuitcaseContents.TryGetValue(Identifier, out var contents) ? contents.WithInterval(suitcase.UpdateIntervalHours) : null;
			}
		}
	}
}
