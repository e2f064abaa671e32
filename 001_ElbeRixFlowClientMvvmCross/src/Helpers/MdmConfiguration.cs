/*
 * Immutable server and user name pair that compares equal, by value, to another instance with the
 * same two strings.
 */
namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class MdmConfiguration
    {
        public MdmConfiguration(string flowServer, string userName)
        {
            FlowServer = flowServer;
            UserName = userName;
        }

        public string FlowServer { get; private set; }
        public string UserName { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as MdmConfiguration;
            if (other == null)
                return false;
            // String equality is ordinal, and two nulls count as equal.
            return FlowServer == other.FlowServer && UserName == other.UserName;
        }
    }
}
