/*
 * Pairs a sequence of results with a separately stored total count.
 */
using System.Collections.Generic;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedArchivableQueryResult<T>
	{
		public int TotalCount { get; set; }

		public IEnumerable<T> QueryResult { get; set; }
	}
}
