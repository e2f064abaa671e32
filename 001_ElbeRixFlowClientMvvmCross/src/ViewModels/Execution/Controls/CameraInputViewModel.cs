    /*
     * Backs a photo input whose value is a file reference stored on the camera input item.
     * TakePictureCommand marks the view model busy, asks the camera service for a picture, and
     * passes the stream to SetPicture. SetPicture copies the stream into a new file on a worker
     * thread and stores it as the value. Writing the value goes through ModelValue, which raises
     * notices for the thumbnail, image stream and completeness. Thumbnail and ImageStreamOrNull
     * read the file again on every access rather than caching it.
     */
    using System;
    using Cirrious.CrossCore;
    using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
    using ElbeRix.Flow.Engine.Runtime.UI;
    using ElbeRix.Flow.Strings;
    using System.IO;
    using System.Windows.Input;
    using ElbeRix.Flow.Client.MvvmCross.Helpers;
    using System.Threading.Tasks;
    
    namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
    {
        public class CameraInputViewModel : InputControlViewModelBase<FileReference>
        {
            public CameraInputViewModel(CameraInputItem model, StepViewModelBase container) : base(model, container)
            {
                Prompt = model.Prompt;
            }
    
            public Translations Translations
            {
                // Read from the app's current session on every access, so it follows session
                // changes.
                get { return App.Instance.State.Session.Translations; }
            }
    
            public string Prompt { get; private set; }
    
            public new CameraInputItem Model { get { return (CameraInputItem)base.Model; } }
    
            public byte[] Thumbnail {
                get {
                    // Read is called once per access, and the stream is closed once decoded. An
                    // empty array stands for "no image".
                    using (var stream = Model.Value?.Read())
                    {
                        if (stream == null)
                            return new byte[]{};
                        else {
                            // The image service is resolved on every call and asked for a sample
                            // sized by the 100 and 100 arguments.
                            return Cirrious.CrossCore.Mvx.Resolve<IImageService>().DecodeSampledBitmapFromResource(stream, 100, 100);
                        }
                    }
                }
            }
    
            public Stream ImageStreamOrNull
            {
                get
                {
                    // IsComplete guarantees Value is non-null before Read is called. The caller
                    // takes ownership of the returned stream.
                    if(IsComplete)
                    {
                        return Model.Value.Read();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
    
            /// <summary>
            /// Alias of ModelValue for bindings, so setting it raises the same notices.
            /// </summary>
            public FileReference ImageReference {
                get { return ModelValue; }
                set { ModelValue = value; }
            }

            private bool isBusy = false;

            protected override FileReference ModelValue
            {
                get
                {
                    return Model.Value;
                }

                set
                {
                    Model.Value = value;
                    // Notices are raised after the store, so listeners read the new reference.
                    // Thumbnail and ImageStreamOrNull are derived from it, so they are raised too.
                    RaisePropertyChanged(() => Thumbnail);
                    RaisePropertyChanged(() => Value);
                    RaisePropertyChanged(() => ModelValue);
                    RaisePropertyChanged(() => IsComplete);
                    RaisePropertyChanged(() => ImageStreamOrNull);
                }
            }

            public async Task SetPicture(Stream stream)
            {
                if (stream != null)
                {
                    // CreateFile is given stream.CopyTo as a delegate, so the copy runs inside the
                    // worker task. Value is assigned there as well, so its notices are raised from
                    // that thread.
                    await Task.Run(() =>
                    {
                        var file = this.Model.FilingAssistant.CreateFile("Image.jpeg", stream.CopyTo);
                        this.Value = file;
                        return file;
                    });
                }
            }

            public bool IsBusy
            {
                get
                {
                    return isBusy;
                }
                set
                {
                    isBusy = value;
                    RaisePropertyChanged(() => IsBusy);
                }
            }

            /// <summary>
            /// IsBusy stays true for the whole task. The finally block clears it even if the camera
            /// call or the copy throws.
            /// </summary>
            private async Task WaitFor(System.Func<Task> taskFunc)
            {
                try
                {
                    IsBusy = true;
                    await taskFunc();
                }
                finally
                {
                    IsBusy = false;
                }
            }
    
            private ICommand takePictureCommand = null;
            public ICommand TakePictureCommand
            {
                get
                {
                    // The command is built on first access and the same instance is returned
                    // afterwards.
                    return takePictureCommand ?? (takePictureCommand = new AsyncCommand(() => WaitFor(async () =>
                    {
                        var result = await Mvx.Resolve<ICameraInputService>().TakeOrSelectPicture(false);
                        // A cancelled or empty result gives a null stream, which SetPicture
                        // ignores; a stream is closed once it is copied.
                        using (var stream = result?.MediaStream)
                            await SetPicture(stream);
                    })));
                }
            }
    
            /// <summary>
            /// Complete means only that a file reference is set.
            /// </summary>
            public bool IsComplete { get { return Value != null; } }
        }
    }
