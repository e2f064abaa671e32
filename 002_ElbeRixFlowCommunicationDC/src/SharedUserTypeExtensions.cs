/*
 * Decides per-task payment from the user type: true only for PublicUser and TransactionUser, and
 * false for every other value.
 */
namespace ElbeRix.Flow.Communication.DC
{
	public static class SharedUserTypeExtensions
	{
		public static bool ShouldPayPerTask(this SharedUserType type)
		{
			return type == SharedUserType.PublicUser || type == SharedUserType.TransactionUser;
		}
	}
}
