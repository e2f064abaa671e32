/*
 * Pairs a language code, labelled "Language", with its name.
 */
using ElbeRix.Framework;

namespace ElbeRix.Flow.Communication.DC.Administration
{
	public class SharedLanguage
	{
		public SharedLanguage()
		{
		}

		/// <summary>
		/// Stores both values as given.
		/// </summary>
		public SharedLanguage(string code, string name)
		{
			this.Code = code;
			this.Name = name;
		}

		[FriendlyName("Language")]
		public string Code { get; set; }

		public string Name { get; set; }
	}
}
