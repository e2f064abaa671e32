/*
 * This is the view model for the screen shown before any server connection exists. The user can
 * reach a Flow server in three ways: typing an address, entering a four-digit PIN that a cloud PIN
 * service turns into an address, or scanning a QR code. The PIN and scan paths set ServerAddress
 * and then run the connect command themselves when its can-execute allows. A successful contact
 * saves the returned state on the shared App, clears navigation history and shows EnterViewModel.
 * Contact failures become error dialogs, and the cloud service's online status, fetched once at
 * construction, gates the PIN command.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Client.MvvmCross.FlowCloudServiceReference;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
    public class UnconnectedViewModel : ViewModelBase
    {
        public UnconnectedViewModel()
        {
            // The wrapper must exist before InitializeCommands runs, because that method awaits
            // the wrapper's online check.
            pinCodeServiceWrapper = new PinCodeServiceWrapper(new PinCodeServiceClient());

            // InitializeCommands is async void. All three commands are assigned before its first
            // await, so they exist when the constructor returns. The online status arrives later.
            InitializeCommands();
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            // When this key is present, its value is shown as a dialog message after a 1000 ms
            // delay, marshalled onto the main thread.
            if (parameters.Data.ContainsKey("RuntimeClientExceptionKey"))
            {
                WaitingHelper.DoWithDelay(1000, () => InvokeOnMainThread(async () =>
                {
                    await Mvx.Resolve<IDialogService>()
                             .ShowDialog("The state was corrupted", parameters.Data["RuntimeClientExceptionKey"], "OK");
                }));
            }
            
            // CanScanServerBarCode returns this value, so QR scanning is enabled only when the
            // device reports a camera.
            CanScanQrCode = Mvx.Resolve<IHasFeatureService>().HaveCameraFeature();

            // The bundle value becomes the detail text of a user message marked as a network
            // error.
            if (parameters.Data.ContainsKey("FlowClientUserMessageException"))
            {
                var errorDetail = parameters.Data["FlowClientUserMessageException"];
                Mvx.Resolve<IErrorService>()
                    .ShowUserMessageException(
                        new FlowClientUserMessageException("Network error") { IsNetworkError = true, DetailText = errorDetail }, false);
                }
        }

        private async void InitializeCommands()
        {
            TryConnectCommand = new AsyncCommand(TryConnect, () => CanTryConnect);
            EnterServerPinCodeCommand = new AsyncCommand(GetServerAddressByPinCode, CanGetServerAddressByPinCode);
            ScanQrCodeCommand = new AsyncCommand(ScanBarcode, CanScanServerBarCode);

            // Because of ConfigureAwait(false), this assignment and the notifications raised by
            // the IsConnectedToFlowCloud setter may run on a thread-pool thread rather than the UI
            // thread.
            IsConnectedToFlowCloud = await pinCodeServiceWrapper.IsServiceOnline().ConfigureAwait(false);
        }

        /// <summary>
        /// Setting the address refreshes TryConnectCommand, because CanTryConnect is derived from
        /// this value.
        /// </summary>
        public string ServerAddress
        {
            get { return serverAddress; }
            set
            {
                serverAddress = value;
                RaisePropertyChanged(() => ServerAddress);
                TryConnectCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Setting the PIN refreshes EnterServerPinCodeCommand, whose can-execute checks the PIN
        /// format.
        /// </summary>
        public string PinCode
        {
            get { return pinCode; }
            set
            {
                pinCode = value;
                RaisePropertyChanged(() => PinCode);
                EnterServerPinCodeCommand.RaiseCanExecuteChanged();
            }
        }

        public IMvxCommand TryConnectCommand { get; set; }

        public IMvxCommand ScanQrCodeCommand { get; set; }

        public IMvxCommand EnterServerPinCodeCommand { get; set; }

        private bool CanScanServerBarCode()
        {
            return CanScanQrCode;
        }

        public bool CanScanQrCode { get; private set; }

        /// <summary>
        /// The scan result goes through the ServerAddress setter, so can-execute is refreshed
        /// before the check. A non-blank result then connects without further input.
        /// </summary>
        private async Task ScanBarcode()
        {
            ServerAddress = await Mvx.Resolve<IBarcodeScannerService>().ScanBarcode(true, false);
            if (!string.IsNullOrWhiteSpace(ServerAddress) && TryConnectCommand.CanExecute())
            {
                TryConnectCommand.Execute();
            }
        }

        /// <summary>
        /// Examples: "0123" returns true while online. "123", "12a4" or "   " return false, and so
        /// does any PIN while the cloud service is reported offline.
        /// </summary>
        private bool CanGetServerAddressByPinCode()
        {
            if (string.IsNullOrWhiteSpace(PinCode))
            {
                return false;
            }

            // Exactly four ASCII digits, and only while the cloud service was reported online.
            return new Regex("^[0-9]{4}$").IsMatch(PinCode) && IsConnectedToFlowCloud;
        }

        private async Task GetServerAddressByPinCode()
        {
            // Shows progress while the cloud service resolves the PIN. A null or blank result is
            // treated as no match.
            var serverAddress = await Mvx.Resolve<IProgressService>().WaitFor(pinCodeServiceWrapper.GetServerAddressAsync(PinCode));
            if (string.IsNullOrWhiteSpace(serverAddress))
            {
                Mvx.Resolve<IErrorService>().ShowTechnicalError("No matching PIN code", "There was no server that matched your PIN code");
            }
            else
            {
                ServerAddress = serverAddress;
                if (TryConnectCommand.CanExecute()) 
                {
                    TryConnectCommand.Execute();
                }
            }
        }


        private async Task TryConnect()
        {
            string serverAddressWithProtocol = ServerAddress;

            //verify that we don't have a pin code.
            int serverPinCode;
            if (Int32.TryParse(ServerAddress, out serverPinCode))
            {
                Mvx.Resolve<IErrorService>().ShowNetworkError("Invalid PIN Code",
                                                              string.Format("Server with given PIN code {0} was not found",
                                                                            serverPinCode));
                return;
            }
            if (!serverAddressWithProtocol.StartsWith("http://") && !serverAddressWithProtocol.StartsWith("https://"))
            {
                serverAddressWithProtocol = "http://" + serverAddressWithProtocol;
            }
            var client = new FlowClient(serverAddressWithProtocol, App.ClientContext);

            // MakeContact returns a result object rather than throwing on contact failure. Success
            // carries the state to save, and failure carries a FlowServerContactFailure.
            var result = await Mvx.Resolve<IProgressService>().WaitFor(() => client.MakeContact());
            if (result.IsSuccess)
            {
                // State is saved before navigating so that the next view model can read it through
                // the shared App. The bundle key FROM_UNCONNECTED carries an empty value and marks
                // where navigation came from.
                App.SaveState(result.Result);
                var bundle = new MvxBundle(new Dictionary<string, string>
                                               {
                                                   {
                                                        "FROM_UNCONNECTED",
                                                        string.Empty
                                                   }
                                               });
                ChangePresentation(new ClearHistoryPresentationHint());   //Clears history so back button can not be used
                Close(this);             //Close this view-model
                ShowViewModel<EnterViewModel>(bundle);
            }
            else
            {
                ShowContactFailure(result.Failure);
            }
        }

        /// <summary>
        /// Server and other failures are shown as technical errors, and transport failures as
        /// network errors. Any other reason shows nothing.
        /// </summary>
        private void ShowContactFailure(FlowServerContactFailure failure)
        {
            var errorService = Mvx.Resolve<IErrorService>();
            switch (failure.Reason)
            {
                case FlowServerContactFailure.ContactFailureReason.ServerFailure:
                    {
                        errorService.ShowTechnicalError("A problem has occurred on the server.",
                                                        failure.ServerFailure.Message());

                        break;
                    }
                case FlowServerContactFailure.ContactFailureReason.TransportFailure:
                    {
                        errorService.ShowNetworkError("Failed to contact the Flow Server.",
                                                      failure.TransportException.Message);
                        break;
                    }
                case FlowServerContactFailure.ContactFailureReason.OtherFailure:
                    {
                        errorService.ShowTechnicalError("Error.",
                                                        failure.OtherException.Message);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Only null or empty is rejected here, so a whitespace-only address still enables
        /// connecting, unlike the scan and PIN paths, which check for blanks.
        /// </summary>
        private bool CanTryConnect
        {
            get { return !string.IsNullOrEmpty(ServerAddress); }
        }

        /// <summary>
        /// Exposes the address list held by the shared App instance. No change notification is
        /// raised for it here.
        /// </summary>
        public List<ServerDropDownViewModel> Addresses
        {
            get { return App.ServerAddresses; }
        }

        public bool IsConnectedToFlowCloud
        {
            get { return isConnectedToFlowCloud; }
            set
            {
                isConnectedToFlowCloud = value;
                RaisePropertyChanged(() => IsConnectedToFlowCloud);
                // The PIN command's can-execute depends on the cloud being online.
                EnterServerPinCodeCommand?.RaiseCanExecuteChanged();
            }
        }

        private string serverAddress;
        private string pinCode;
        /// <summary>
        /// The same wrapper serves both the online check and the PIN-to-address lookup.
        /// </summary>
        private readonly PinCodeServiceWrapper pinCodeServiceWrapper;
        private bool isConnectedToFlowCloud;

    }
}
