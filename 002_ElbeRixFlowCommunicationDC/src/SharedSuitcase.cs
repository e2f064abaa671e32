/*
 * Defines a suitcase by identifier, icon, multilingual title and an update interval in hours,
 * stored as a double so fractions of an hour are allowed.
 */
using System;

namespace ElbeRix.Flow.Communication.DC
{
	public class SharedSuitcase
	{
		public Guid Identifier { get; set; }
		public string IconIdentifier { get; set; }
		public double UpdateIntervalHours { get; set; }
		public SharedMultilanguageString Title { get; set; }
	}
}
