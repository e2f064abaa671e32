// Stand-in for the maker's framework: the raw JSON of a back-compatible object written by an older version.
using Newtonsoft.Json.Linq;

namespace ElbeRix.Framework.Json.BackwordCompatibility
{
	public class BcJObject
	{
		internal BcJObject(JObject json)
		{
			Json = json;
		}

		internal JObject Json { get; }
	}
}
