namespace ElbeRix.Flow.Engine.Runtime
{
	public class UserStepSouvenir
	{
		public IEnumerable<SouvenirBlurbUnnamed> Blurbs { get; set; }
		public string Text { get; set; }
	}
}
