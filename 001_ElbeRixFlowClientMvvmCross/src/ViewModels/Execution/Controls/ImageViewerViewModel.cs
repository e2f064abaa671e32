/*
 * Presents an image item for viewing, along with localized labels for closing it and for opening
 * it in an image app. The translations come from the running flow session and are read once, at
 * construction.
 */
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class ImageViewerViewModel : ControlViewModelBase
    {
        public ImageViewerViewModel(ImageViewerItem model, StepViewModelBase container)
            : base(model, container)
        {
            translations = App.Instance.State.RuntimeSession.FlowSession.Translations;
        }

        public new ImageViewerItem Model { get { return (ImageViewerItem)base.Model; } }
        public string URI
        {
            get
            {
                // A missing or whitespace URI is reported as the literal "empty" instead of null,
                // so bindings always receive a non-blank string.
                if (!string.IsNullOrWhiteSpace(Model.URI))
                    return Model.URI;

                return @"empty";
            }
        }

        Translations translations;

        public string CloseText { get { return translations.Close; } }
        public string OpenInImageAppText { get { return translations.OpenInImageApp; } }
    }
}
