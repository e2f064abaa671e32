namespace ElbeRix.Framework.Util
{
	public static class Actually
	{
		public static IMaybe<T> No<T>() { throw new NotImplementedException(); }
		public static IMaybe<T> Yes<T>(T value) { throw new NotImplementedException(); }
	}
}
