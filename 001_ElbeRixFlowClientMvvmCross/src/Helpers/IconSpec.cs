/*
 * Immutable pair of an icon file name and a scale factor, both set only by the constructor.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class IconSpec
    {
        public IconSpec(string fileName, float scale)
        {
            IconName = fileName;
            Scale = scale;
        }

        public string IconName { get; private set; }
        public float Scale { get; private set; }
    }
}
