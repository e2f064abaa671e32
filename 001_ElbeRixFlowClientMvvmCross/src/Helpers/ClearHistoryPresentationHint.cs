/*
 * Presentation hint with no data; presenters recognize it by its type.
 */
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class ClearHistoryPresentationHint : MvxPresentationHint
    {
        public ClearHistoryPresentationHint()
            : base()
        {
        }
    }
}
