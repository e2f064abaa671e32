/*
 * Backs a signature capture control whose value is a file reference stored on the item model. A
 * captured image stream is written through the item's filing assistant on a background task, and
 * IsBusy stays raised while that runs. The resulting file is assigned to Value. The ModelValue
 * setter stores a file on the model and raises change notifications for SignatureValue and
 * IsAcceptable.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ElbeRix.Flow.Engine.Runtime.UI;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls
{
    public class SignatureViewModel : InputControlViewModelBase<FileReference>
    {
        private bool isBusy;

        public SignatureItem Model { get { return (SignatureItem) base.Model; } }

        public SignatureViewModel(SignatureItem model, StepViewModelBase container)
            : base(model, container)
        {
            Prompt = model.Prompt;
            Value = model.Value;
        }

        public string Prompt { get; private set; }

        public byte[] SignatureValue
        {
            get
            {
                // With no signature the result is null, not an empty array. Otherwise each get
                // reopens the stored file and copies all of it into a new array.
                if (Model.Value == null) return null;
                var ms = new MemoryStream();
                using (var stream = Model.Value.Read())
                    stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        protected override FileReference ModelValue
        {
            get { return Model.Value; }
            set
            {
                Model.Value = value;
                RaisePropertyChanged(() => SignatureValue);
                RaisePropertyChanged(() => IsAcceptable);
            }
        }

        public async Task SetPicture(Stream stream)
        {
            // Clears the model first, so a null stream leaves the control empty. The null path
            // raises SignatureValue and IsAcceptable itself before it returns.
            Model.Value = null;
            if (stream == null)
            {
                RaisePropertyChanged(() => SignatureValue);
                RaisePropertyChanged(() => IsAcceptable);
                return;
            }

            // The file is named signature.gif and is filled by copying the caller's stream. The
            // work runs on the thread pool while IsBusy is true.
            await WaitFor(
                () =>
                Task.Run(() => Value = Model.FilingAssistant.CreateFile("signature.gif", stream.CopyTo)));
        }

        private async Task WaitFor(Func<Task> taskFunc)
        {
            try
            {
                IsBusy = true;
                await taskFunc();
            }
            finally
            {
                // Reset in finally, so a failed task still clears the busy flag before the
                // exception reaches the caller.
                IsBusy = false;
            }
        }
    }
}
