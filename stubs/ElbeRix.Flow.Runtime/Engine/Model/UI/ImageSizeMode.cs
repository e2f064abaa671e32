namespace ElbeRix.Flow.Engine.Model.UI
{
	public enum ImageSizeMode
	{
		Small,
		Medium,
		Large,
		Actual_size,
		User_defined,
	}
}
