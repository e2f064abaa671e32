/*
 * Exception handling bus for a branding session; the session and the caller that can invalidate a
 * sitting are handed to the shared base class.
 */
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.Sessions;

namespace ElbeRix.Flow.Client.MvvmCross
{
    public class BrandingSessionExceptionHandlingBus : ExceptionHandlingBusBase<BrandingPortableSession>
    {
        public BrandingSessionExceptionHandlingBus(BrandingPortableSession session, ICanInvalidateSitting caller) : base(session, caller)
        {
        }

        public BrandingPortableSession Session
        {
            get
            {
                // Typed access to the session stored by the base class.
                return Thing;
            }
        }
    }
}
