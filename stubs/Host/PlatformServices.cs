// Stand-in for the phone platform: its services, answered from the text console (dialogs, scans, files, sign-in) or plainly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Plugins.Location;
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Client.MvvmCross;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Authentication;
using ElbeRix.Flow.Engine.Runtime.UI;
using ElbeRix.Flow.Strings;
using ElbeRix.Framework.Communication;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElbeRix.Flow.Host
{
	/// <summary>Questions to the user, answered in the order they were asked.</summary>
	public class Questions
	{
		private readonly List<TaskCompletionSource<string>> pending = new List<TaskCompletionSource<string>>();
		private readonly Action<string> print;

		public Questions(Action<string> print)
		{
			this.print = print;
		}

		public Task<string> Ask(string question)
		{
			var answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
			lock (pending)
				pending.Add(answer);
			print("? " + question);
			return answer.Task;
		}

		/// <summary>Answers the oldest question, waiting for one to be asked; false when none comes.</summary>
		public bool Answer(string text, TimeSpan wait)
		{
			var deadline = DateTime.Now + wait;
			do
			{
				lock (pending)
				{
					if (pending.Count > 0)
					{
						var answer = pending[0];
						pending.RemoveAt(0);
						answer.SetResult(text);
						return true;
					}
				}
				Thread.Sleep(20);
			}
			while (DateTime.Now < deadline);
			return false;
		}

		/// <summary>Takes back an unanswered question; false when it was answered meanwhile.</summary>
		public bool Withdraw(Task<string> question)
		{
			lock (pending)
				return pending.RemoveAll(p => p.Task == question) > 0;
		}

		/// <summary>The accept button's text or yes; the reject button's text is no, whatever it says.</summary>
		public static bool IsYes(string answer, string acceptText, string rejectText)
		{
			return string.Equals(answer, acceptText, StringComparison.OrdinalIgnoreCase)
				|| !string.Equals(answer, rejectText, StringComparison.OrdinalIgnoreCase) && new[] { "y", "yes", "ok", "accept" }.Contains(answer?.ToLowerInvariant());
		}
	}

	/// <summary>A one-button dialog is only shown; a choice is a question.</summary>
	public class DialogService : IDialogService
	{
		private readonly Questions questions;
		private readonly Action<string> print;
		private readonly IMvxMainThreadDispatcher dispatcher;

		public DialogService(Questions questions, Action<string> print, IMvxMainThreadDispatcher dispatcher)
		{
			this.questions = questions;
			this.print = print;
			this.dispatcher = dispatcher;
		}

		public Task ShowDialog(string title, string message, string acceptText)
		{
			print("dialog: " + title + ": " + message + " [" + acceptText + "]");
			return Task.CompletedTask;
		}

		public async Task<bool> ShowDialog(string title, string message, string acceptText, string rejectText, bool showAsDestructive = true)
		{
			return Questions.IsYes(await questions.Ask(title + ": " + message + " [" + acceptText + "/" + rejectText + "]"), acceptText, rejectText);
		}

		public void ShowOkDialog(string title, string message, string okText)
		{
			ShowDialog(title, message, okText);
		}

		/// <summary>Without an answer in time, the accept action runs.</summary>
		public async void ShowCountdownDialog(string message, string separatorText, string acceptText, string rejectText, int delay, Action acceptAction, Action rejectAction)
		{
			var answer = questions.Ask(message + " [" + acceptText + " " + separatorText + " " + rejectText + "; " + acceptText + " in " + delay + " s]");
			var timedOut = await Task.WhenAny(answer, Task.Delay(TimeSpan.FromSeconds(delay))) != answer && questions.Withdraw(answer);
			dispatcher.RequestMainThreadAction(timedOut || Questions.IsYes(answer.Result, acceptText, rejectText) ? acceptAction : rejectAction);
		}

		public void ShowToast(string image, string title, string message)
		{
			print("toast: " + title + ": " + message);
		}

		public void ShowToastWithSound(string image, string title, string message, string sound)
		{
			ShowToast(image, title, message);
		}
	}

	public class ErrorService : IErrorService
	{
		private readonly Action<string> print;

		public ErrorService(Action<string> print)
		{
			this.print = print;
		}

		public void ShowUserError(string message, bool showAsToast = false)
		{
			print("error: " + message);
		}

		public void ShowNetworkError(string message, string details, bool showAsToast = false)
		{
			print("network error: " + message + " (" + details + ")");
		}

		public void ShowTechnicalError(string message, string details, string technicalInfo = null, bool showAsToast = false)
		{
			print("technical error: " + message + " (" + details + ") " + technicalInfo?.Split('\n')[0]);
		}
	}

	/// <summary>Counts the work that runs under a progress indicator.</summary>
	public class ProgressService : IProgressService
	{
		private int running;

		public bool IsRunning => Volatile.Read(ref running) > 0;

		public async Task WaitFor(Task task)
		{
			Interlocked.Increment(ref running);
			try
			{
				await task.ConfigureAwait(false);
			}
			finally
			{
				Interlocked.Decrement(ref running);
			}
		}

		public async Task<T> WaitFor<T>(Task<T> task)
		{
			Interlocked.Increment(ref running);
			try
			{
				return await task.ConfigureAwait(false);
			}
			finally
			{
				Interlocked.Decrement(ref running);
			}
		}

		public void Hide()
		{
		}
	}

	/// <summary>Preferences or the secure store: string values kept in a JSON file.</summary>
	public class KeyValueFile : ISharedPreferencesService, IClientSecureStorage
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private string file;

		public KeyValueFile(string file)
		{
			Open(file);
		}

		/// <summary>From now on the values are the file's.</summary>
		public void Open(string file)
		{
			lock (values)
			{
				this.file = file;
				values.Clear();
				if (File.Exists(file))
					foreach (var pair in JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)))
						values[pair.Key] = pair.Value;
			}
		}

		public void PutSharedString(string key, string value) => Write(key, value);

		public string GetSharedString(string key) => ReadOrNull(key);

		public void PutSharedBool(string key, bool value) => Write(key, value.ToString());

		public bool GetSharedBool(string key, bool defaultValue = true)
		{
			var value = ReadOrNull(key);
			return value == null ? defaultValue : bool.Parse(value);
		}

		public void Write(string key, string value)
		{
			lock (values)
			{
				values[key] = value;
				File.WriteAllText(file, JsonConvert.SerializeObject(values));
			}
		}

		public string ReadOrNull(string key)
		{
			lock (values)
				return values.TryGetValue(key, out var value) ? value : null;
		}

		public void Delete(string key)
		{
			lock (values)
			{
				values.Remove(key);
				File.WriteAllText(file, JsonConvert.SerializeObject(values));
			}
		}
	}

	/// <summary>The network is on until the user switches it off.</summary>
	public class ConnectivityService : IConnectivityService
	{
		public bool Online { get; set; } = true;

		public bool IsWifi() => Online;

		public bool IsConnected() => Online;

		public Task<bool> GetHostReachableAsync(string host, CancellationToken token = default(CancellationToken)) => Task.FromResult(Online);
	}

	/// <summary>The camera, the scanner, the file picker and the files a step hands out, on this machine's files.</summary>
	public class DeviceService : IBarcodeScannerService, ICameraInputService, IImageService, IFileReferenceService, IFileProcessingService, IHasFeatureService, IPermissionsService, ILinkHandlingService, IMachineStepService
	{
		private readonly Questions questions;
		private readonly Action<string> print;
		private readonly string folder;

		public DeviceService(Questions questions, Action<string> print, string folder)
		{
			this.questions = questions;
			this.print = print;
			this.folder = folder;
		}

		public Task<string> ScanBarcode(bool useCustomOverlay, bool isStandardScanArea = false) => questions.Ask("scan a barcode (type its text)");

		public Task<CameraInputMediaResult> TakeOrSelectPicture(bool includeVideo) => Picture();

		public Task<CameraInputMediaResult> SelectPicture(bool includeVideo) => Picture();

		public Task<CameraInputMediaResult> TakePicture(bool includeVideo) => Picture();

		public byte[] DecodeSampledBitmapFromResource(Stream fullStream, int reqWidth, int reqHeight)
		{
			var bytes = new MemoryStream();
			fullStream.CopyTo(bytes);
			return bytes.ToArray();
		}

		public void ReadFile(FileReferenceViewModel fileReference) => print("open file: " + fileReference.FileName);

		public void DeleteFile(FileReferenceViewModel fileReference) => fileReference.RemoveFileReferenceEntry();

		public void AddFile(FileGalleryViewModel viewModel) => PickFile(viewModel);

		public void TakePicture(FileGalleryViewModel viewModel, Translations translations) => PickFile(viewModel);

		public void ChooseFiles(FileGalleryViewModel viewModel, Translations translations) => PickFile(viewModel);

		public bool FileExists(string path) => File.Exists(path);

		public void DeleteFileFromPath(string path) => File.Delete(path);

		public bool HaveCameraFeature() => true;

		public Task EnsurePermission(IEnumerable<FlowPermission> permissions, Action grantedAction) => EnsurePermission(permissions, grantedAction, null);

		public Task EnsurePermission(IEnumerable<FlowPermission> permissions, Action grantedAction, Action rejectedAction)
		{
			grantedAction();
			return Task.CompletedTask;
		}

		public void HandleLink(string uri, LinkType type) => print("open link (" + type + "): " + uri);

		public void LaunchExternalUri(List<ExternalAppUri> uris) => print("launch app: " + string.Join(" ", uris.Select(u => u.Uri)));

		public void SaveJsonToReadablePlace(string json)
		{
			var path = Path.Combine(folder, "saved-" + DateTime.Now.Ticks + ".json");
			File.WriteAllText(path, json);
			print("saved: " + path);
		}

		public void ShowMachineStep() => print("machine step shown");

		public void AddMachinStep(MachineStepViewModel machineStep) => UpdateMachineStatus(machineStep);

		public void UpdateMachineStatus(MachineStepViewModel machineStep) => print("machine step: " + machineStep.Status + " " + machineStep.StatusText + " " + machineStep.ClientMessage);

		public void HideMachineStep() => print("machine step hidden");

		/// <summary>An empty answer cancels.</summary>
		private async Task<CameraInputMediaResult> Picture()
		{
			var path = await questions.Ask("picture (type a file path)");
			return string.IsNullOrWhiteSpace(path) ? null : new CameraInputMediaResult(File.OpenRead(path), Path.GetExtension(path).TrimStart('.'));
		}

		private async void PickFile(FileGalleryViewModel viewModel)
		{
			var path = await questions.Ask("file (type a file path)");
			if (string.IsNullOrWhiteSpace(path))
				return;
			using (var stream = File.OpenRead(path))
				viewModel.CreateFileReferenceCallback(stream, Path.GetFileName(path));
		}
	}

	/// <summary>A location given on the command line, or typed when a step asks for one.</summary>
	public class LocationWatcher : IMvxLocationWatcher
	{
		private readonly Questions questions;

		public LocationWatcher(Questions questions, string latitudeCommaLongitude)
		{
			this.questions = questions;
			CurrentLocation = Parse(latitudeCommaLongitude);
		}

		public bool Started { get; private set; }

		public MvxGeoLocation CurrentLocation { get; private set; }

		/// <summary>
		/// This stub asks for a location only when none was given, and then calls success or error
		/// once for each Start; the MvvmCross location watcher instead takes positions from the
		/// device's location provider and keeps calling success with each new position until Stop.
		/// </summary>
		public async void Start(MvxLocationOptions options, Action<MvxGeoLocation> success, Action<MvxLocationError> error)
		{
			Started = true;
			if (CurrentLocation == null)
				CurrentLocation = Parse(await questions.Ask("location (latitude,longitude)"));
			if (CurrentLocation != null)
				success(CurrentLocation);
			else
				error(new MvxLocationError("No location"));
		}

		public void Stop() => Started = false;

		private static MvxGeoLocation Parse(string text)
		{
			var parts = (text ?? "").Split(',');
			double latitude, longitude;
			var style = System.Globalization.NumberStyles.Float;
			var culture = System.Globalization.CultureInfo.InvariantCulture;
			return parts.Length == 2 && double.TryParse(parts[0], style, culture, out latitude) && double.TryParse(parts[1], style, culture, out longitude)
				? new MvxGeoLocation { Coordinates = new MvxCoordinates { Latitude = latitude, Longitude = longitude } }
				: null;
		}
	}

	/// <summary>
	/// The sign-in services: OpenID signs in at the connected Flow server's /openid routes (the
	/// server stand-in issues the tokens it later accepts), other systems' passwords are typed.
	/// </summary>
	public class SignInService : IOpenIdAuthenticationService, IExternalCredentialsService, IRemoteChannelProviderProviderService, IUrlDecoder, ISuitcaseWrapperService
	{
		private static readonly HttpClient http = new HttpClient();
		private readonly Questions questions;

		public SignInService(Questions questions)
		{
			this.questions = questions;
		}

		/// <summary>An empty answer cancels, which the callers see as an exception.</summary>
		public async Task<SharedOpenIdAuthenticationInfo> Authenticate(SharedUltimateOpenIdConfiguration configuration, bool useOldAzureAuthenticationMode)
		{
			var answer = (await questions.Ask("OpenID sign-in (type user name and password)")).Split(new[] { ' ' }, 2);
			if (answer.Length < 2)
				throw new OpenIdException("Sign-in", "cancelled");
			return await Post("token", new { UserName = answer[0], Password = answer[1] });
		}

		public Task<SharedOpenIdAuthenticationInfo> RefreshToken(SharedUltimateOpenIdConfiguration configuration, string refreshToken)
		{
			return Post("refresh", new { RefreshToken = refreshToken });
		}

		public Task Logout() => Task.CompletedTask;

		/// <summary>An empty password for any system cancels: no credentials are returned.</summary>
		public async Task<IEnumerable<SharedExternalCredential>> EnterExternalCredentials(IEnumerable<SharedExternalCredential> credentials)
		{
			var entered = new List<SharedExternalCredential>();
			foreach (var credential in credentials)
			{
				credential.Password = await questions.Ask("password for " + credential.Domain + "\\" + credential.UserName);
				if (string.IsNullOrEmpty(credential.Password))
					return new List<SharedExternalCredential>();
				entered.Add(credential);
			}
			return entered;
		}

		/// <summary>Server calls carry the OpenID bearer token once signed in that way, refreshed when it has expired.</summary>
		public IRemoteChannelProvider CreateRemoteChannelProvider(IOpenIdTokenService openIdTokenService)
		{
			return new HttpRemoteChannelProvider(() =>
			{
				if (!openIdTokenService.IsOpenIdAuthenticated())
					return null;
				if (!openIdTokenService.HasValidAccessToken())
					openIdTokenService.RefreshOpenId();
				return openIdTokenService.GetBearerToken();
			});
		}

		public Dictionary<string, string> DeocdeUrl(string query)
		{
			return (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(pair => pair.Split(new[] { '=' }, 2))
				.ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : string.Empty);
		}

		public void DownloadSuitcase(Guid suitcaseIdentifier)
		{
			App.Instance.State.RuntimeSession.DownloadSuitcase(App.Instance.SuitcaseDownloadDelegates[suitcaseIdentifier]);
		}

		public void CancelDownload(Guid suitcaseIdentifier)
		{
			App.Instance.State.RuntimeSession.CancelSuitcaseDownload(suitcaseIdentifier);
		}

		private async Task<SharedOpenIdAuthenticationInfo> Post(string route, object body)
		{
			var address = App.Instance.State.ServerContact.FlowClient.ServerAddress.TrimEnd('/') + "/openid/" + route;
			var response = await http.PostAsync(address, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).ConfigureAwait(false);
			var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			if (!response.IsSuccessStatusCode)
				throw new OpenIdException("Sign-in failed", (string)JObject.Parse(text)["DetailText"]);
			return JsonConvert.DeserializeObject<SharedOpenIdAuthenticationInfo>(text);
		}
	}
}
