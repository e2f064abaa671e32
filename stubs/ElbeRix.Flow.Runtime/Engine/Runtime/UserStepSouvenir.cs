// Stand-in for the maker's workflow engine: what the history shows of a user step the job has left.
namespace ElbeRix.Flow.Engine.Runtime
{
	public class UserStepSouvenir
	{
		internal UserStepSouvenir(string text, IEnumerable<SouvenirBlurb> blurbs)
		{
			Text = text;
			Blurbs = blurbs;
		}

		/// <summary>The step's title.</summary>
		public string Text { get; }

		/// <summary>Each input's label and the value entered.</summary>
		public IEnumerable<SouvenirBlurb> Blurbs { get; }
	}

	public class SouvenirBlurb
	{
		public string Key { get; set; }
		public string Value { get; set; }
	}
}
