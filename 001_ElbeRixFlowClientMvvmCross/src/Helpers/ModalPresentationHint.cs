/*
 * An empty MvvmCross presentation hint that can be recognised only by its type.
 */
using Cirrious.MvvmCross.ViewModels;

namespace ElbeRix.Flow.Client.MvvmCross.Helpers
{
    public class ModalPresentationHint : MvxPresentationHint
    {
    }
}
