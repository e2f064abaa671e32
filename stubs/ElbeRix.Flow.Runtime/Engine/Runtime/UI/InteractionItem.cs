// Stand-in for the maker's workflow engine: something a step shows, read from the step's definition.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	/// <summary>
	/// An item is read from its definition (an object with "Kind" and the class's settings) and
	/// kept in the job's state the same way, with its value. An item with a Name fills the job's
	/// value of that name, and is filled from it when its step is entered.
	/// </summary>
	public class InteractionItem
	{
		[JsonProperty]
		internal string Kind { get; set; }

		[JsonProperty]
		internal string Name { get; set; }

		public InteractionItemTemplate Template { get; set; } = new InteractionItemTemplate();

		[JsonIgnore]
		internal Job Job { get; private set; }

		/// <summary>The value as text, or null when there is none.</summary>
		internal virtual string Output => null;

		/// <summary>The job's values the item fills.</summary>
		internal virtual IEnumerable<KeyValuePair<string, string>> Outputs
		{
			get
			{
				if (Name != null && Output != null)
					yield return new KeyValuePair<string, string>(Name, Output);
			}
		}

		/// <summary>The files the item holds; their contents go with the job's result.</summary>
		internal virtual IEnumerable<FileReference> Files => Enumerable.Empty<FileReference>();

		/// <summary>Takes the job's value of the item's name.</summary>
		internal virtual void Fill(string value) { }

		/// <summary>A list-like item takes a row of its own.</summary>
		internal virtual bool IsWide => false;

		internal SouvenirBlurb Blurb => this is InputInteractionItem input && !string.IsNullOrEmpty(Output)
			? new SouvenirBlurb { Key = input.Prompt ?? Name, Value = Output } : null;

		/// <summary>Joins the item to the job it belongs to (after it was read).</summary>
		internal virtual void Attach(Job job)
		{
			Job = job;
		}
	}
}
