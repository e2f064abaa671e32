// Stand-in for the maker's workflow engine: a number field, optionally within a range.
using System.Globalization;
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class NumericInputItem : InputInteractionItem
	{
		public decimal? Value { get; set; }

		[JsonProperty]
		internal decimal? Minimum { get; set; }

		[JsonProperty]
		internal decimal? Maximum { get; set; }

		public override bool IsOutputAcceptable => Value == null ? AllowEmpty : !(Value < Minimum) && !(Value > Maximum);

		internal override string Output => Value?.ToString(CultureInfo.InvariantCulture);

		internal override void Fill(string value) => Value = decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var number) ? number : (decimal?)null;
	}
}
