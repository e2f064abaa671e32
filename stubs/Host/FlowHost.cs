// Stand-in for the phone platform: the setup that starts the program, and a text console that drives its view models.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Client.MvvmCross;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Communication.DC;
using Newtonsoft.Json;

namespace ElbeRix.Flow.Host
{
	/// <summary>What the command line sets: --data folder, --client-type Android|iOS|..., --screen small|large, --location lat,lng, --mdm server,user, --restore.</summary>
	public class HostOptions
	{
		/// <summary>The device's storage: the file store, preferences and secure store; kept between runs.</summary>
		public string DataFolder { get; set; } = Path.GetFullPath("host-data");

		public SharedClientType ClientType { get; set; } = SharedClientType.Android;

		public bool LargeScreen { get; set; }

		public string Location { get; set; }

		/// <summary>The managed configuration a device management system hands the app: "server,user".</summary>
		public string Mdm { get; set; }

		/// <summary>The platform brings the program back after it stopped the process: the screens kept then show again.</summary>
		public bool Restore { get; set; }

		public TextWriter Output { get; set; } = Console.Out;

		public static HostOptions Parse(string[] args)
		{
			var options = new HostOptions();
			for (var i = 0; i < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--data": options.DataFolder = args[i + 1]; break;
					case "--client-type": options.ClientType = (SharedClientType)Enum.Parse(typeof(SharedClientType), args[i + 1], true); break;
					case "--screen": options.LargeScreen = args[i + 1] == "large"; break;
					case "--location": options.Location = args[i + 1]; break;
					case "--mdm": options.Mdm = args[i + 1]; break;
					case "--restore": options.Restore = true; i--; break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			return options;
		}
	}

	/// <summary>
	/// Registers the platform's services, starts App on the UI thread and shows the current view
	/// model as text. App allows one instance per process: a second Start in the same process
	/// keeps it (with the first Start's constructor values) and runs Initialize and the app start
	/// again over the new data folder, with fresh services.
	/// </summary>
	public sealed class FlowHost : IDisposable
	{
		private static readonly TimeSpan Patience = TimeSpan.FromSeconds(30);
		private readonly HostOptions options;
		private readonly UiThread ui;
		private readonly Questions questions;
		private readonly ProgressService progress = new ProgressService();
		// App is made once per process and the timers its constructor makes keep the services they
		// resolve then: the network and the preferences are one per process, set afresh by each Start.
		private static readonly ConnectivityService connectivity = new ConnectivityService();
		private static KeyValueFile preferences;
		private Presenter presenter;
		private IPingService ping;
		private bool ended;
		private MvxSubscriptionToken fileRefused;

		private FlowHost(HostOptions options)
		{
			this.options = options;
			ui = new UiThread(e => Print("unhandled: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace));
			questions = new Questions(Print);
		}

		/// <summary>The view model on top: the top execution while a MainExecutionWrapperViewModel is shown.</summary>
		public object Current => ui.Invoke(CurrentOnUi);

		public static FlowHost Start(HostOptions options)
		{
			var host = new FlowHost(options);
			host.ui.Send(_ => host.Boot(), null);
			return host;
		}

		/// <summary>
		/// One command: show [path], set path value, run path [parameter], call path [arguments],
		/// answer text, back, wait [view model name] [seconds], network on|off, open view model
		/// name (a screen the platform shows of its own, as for a push notification). A path starts
		/// at the current view model (at the shown screen with @, at the App's service of that
		/// interface with $Name) and follows properties, no-argument methods, methods given
		/// arguments and indexes: Menus[0].Items[1], LastExecutionOrNull().Steps[0],
		/// Controls[0].GetControlSubCellViewModel(2), $ILaunchFromExternalLinkService.
		/// </summary>
		public void Execute(string line)
		{
			var words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value).ToList();
			if (words.Count == 0 || words[0].StartsWith("#"))
				return;
			var rest = string.Join(" ", words.Skip(2));
			try
			{
				switch (words[0])
				{
					case "show": Print(ui.Invoke(() => Describe(words.Count > 1 ? Resolve(words[1]) : CurrentOnUi()))); break;
					case "set": ui.Send(_ => Set(words[1], rest), null); break;
					case "run": ui.Send(_ => Run(words[1], words.Count > 2 ? words[2] : null), null); break;
					case "call": ui.Send(_ => Call(words[1], words.Skip(2).ToList()), null); break;
					case "answer": if (!questions.Answer(Unquote(string.Join(" ", words.Skip(1))), Patience)) Print("no question to answer"); break;
					case "back": ui.Send(_ => presenter.Back(), null); break;
					case "wait": Wait(words.Skip(1).ToList()); break;
					case "network": connectivity.Online = words[1] == "on"; break;
					case "open": ui.Send(_ => presenter.ShowViewModel(new MvxViewModelRequest(typeof(App).Assembly.GetTypes().Single(t => t.Name == words[1]), null, null, null)), null); break;
					default: Print("commands: show, set, run, call, answer, back, wait, network, open"); break;
				}
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Print("failed: " + e.GetType().Name + ": " + e.Message);
			}
		}

		/// <summary>Until the UI thread has nothing to do and no work runs under progress, for a moment.</summary>
		public bool WaitUntilIdle(TimeSpan timeout)
		{
			var deadline = DateTime.Now + timeout;
			var quietSince = DateTime.Now;
			while (DateTime.Now < deadline)
			{
				if (!ui.IsIdle || progress.IsRunning)
					quietSince = DateTime.Now;
				else if (DateTime.Now - quietSince > TimeSpan.FromMilliseconds(300))
					return true;
				Thread.Sleep(20);
			}
			return false;
		}

		/// <summary>Until the current view model (or the shown screen) has the type name.</summary>
		public bool WaitFor(string viewModelName, TimeSpan timeout)
		{
			var deadline = DateTime.Now + timeout;
			while (DateTime.Now < deadline)
			{
				if (ui.Invoke(() => CurrentOnUi()?.GetType().Name == viewModelName || presenter.TopScreen?.ViewModel.GetType().Name == viewModelName))
					return WaitUntilIdle(timeout);
				Thread.Sleep(50);
			}
			return false;
		}

		/// <summary>The program ends; the platform keeps its screens and their saved state, for a start with --restore.</summary>
		public void Dispose()
		{
			ping?.StopPingTimer();
			if (ended)
				return;
			ended = true;
			ui.Send(_ =>
			{
				var screens = presenter.Save();
				if (screens.Count > 0)
					File.WriteAllText(Path.Combine(options.DataFolder, "screens.json"), JsonConvert.SerializeObject(screens));
			}, null);
			ui.Dispose();
		}

		private void Boot()
		{
			var folder = options.DataFolder;
			Directory.CreateDirectory(folder);
			presenter = new Presenter(ui, Shown);
			connectivity.Online = true;
			if (preferences == null)
				preferences = new KeyValueFile(Path.Combine(folder, "preferences.json"));
			else
				preferences.Open(Path.Combine(folder, "preferences.json"));
			var services = new object[]
			{
				presenter, new MvxMessengerHub(), new MvxFileStore(Path.Combine(folder, "files")), new LocationWatcher(questions, options.Location),
				new DialogService(questions, Print, presenter), new ErrorService(Print), progress, connectivity,
				preferences, new DeviceService(questions, Print, folder), new SignInService(questions)
			};
			foreach (var service in services)
				foreach (var type in service.GetType().GetInterfaces())
					Mvx.RegisterSingleton(type, service);
			Mvx.RegisterSingleton<IClientSecureStorage>(new KeyValueFile(Path.Combine(folder, "secure.json")));
			fileRefused = Mvx.Resolve<IMvxMessenger>().Subscribe<FIleAlreadyExistsInListMessage>(m => Print("toast: " + m.Sender));

			var culture = CultureInfo.CurrentUICulture;
			var language = culture.Equals(CultureInfo.InvariantCulture) ? "en" : culture.TwoLetterISOLanguageName;
			var deviceId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToString();
			var app = App.Instance ?? new App(language, deviceId, Environment.MachineName, options.ClientType, options.LargeScreen, 48, new[] { 1f });
			app.Initialize();
			var mdm = options.Mdm?.Split(new[] { ',' }, 2);
			if (mdm != null)
				Mvx.Resolve<IMdmConfigurationManagerService>().SaveMdmConfiguration(new MdmConfiguration(mdm[0], mdm.Length > 1 ? mdm[1] : ""));
			// Brought back after the process was stopped, the platform shows again the screens it kept then.
			var saved = Path.Combine(folder, "screens.json");
			if (options.Restore && File.Exists(saved))
				presenter.Restore(JsonConvert.DeserializeObject<List<SavedScreen>>(File.ReadAllText(saved)));
			else
				Mvx.Resolve<IMvxAppStart>().Start();
		}

		/// <summary>A signed-in screen keeps the sitting alive, as the platform's views do: the ping timer runs while one is shown.</summary>
		private void Shown(IMvxViewModel shown)
		{
			if (shown == null)
				return;
			Print(Describe(CurrentOnUi()));
			if (shown is LoggedInViewModelBase)
				(ping = ping ?? Mvx.Resolve<IPingService>()).StartPingTimer((LoggedInViewModelBase)shown);
		}

		private object CurrentOnUi()
		{
			var top = presenter.TopScreen?.ViewModel;
			var wrapper = top as MainExecutionWrapperViewModel;
			return wrapper != null && wrapper.ViewModelStack.Count > 0 ? wrapper.ViewModelStack.Peek() : top;
		}

		private void Print(string text)
		{
			lock (options.Output)
			{
				options.Output.WriteLine(text);
				options.Output.Flush();
			}
		}

		private void Wait(List<string> words)
		{
			var seconds = words.Select(w => double.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : (double?)null).FirstOrDefault(s => s != null);
			var timeout = seconds.HasValue ? TimeSpan.FromSeconds(seconds.Value) : Patience;
			var name = words.FirstOrDefault(w => !double.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out _));
			if (!(name == null ? WaitUntilIdle(timeout) : WaitFor(name, timeout)))
				Print("still waiting" + (name == null ? "" : " for " + name) + "; shown: " + ui.Invoke(() => CurrentOnUi()?.GetType().Name));
		}

		private string Describe(object target)
		{
			if (target == null)
				return "== nothing shown";
			var formatted = Format(target);
			if (formatted != target.GetType().Name && !(target is IEnumerable && !(target is string)))
				return "== " + formatted;
			var text = new StringBuilder("== " + target.GetType().Name);
			var top = presenter.TopScreen;
			if (top != null && top.ViewModel != target)
				text.Append(" in " + top.ViewModel.GetType().Name);
			if (top != null && top.Modal)
				text.Append(" (modal)");
			var commands = new List<string>();
			var members = target.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.GetMethod != null).Select(p => p.Name)
				.Concat(target.GetType().GetFields().Where(f => !f.IsStatic).Select(f => f.Name)).Distinct();
			foreach (var name in members)
			{
				string value;
				try
				{
					var member = Member(target, name);
					var command = member as ICommand;
					if (command != null)
					{
						commands.Add(name + (command.CanExecute(null) ? "" : " (disabled)"));
						continue;
					}
					value = Format(member);
				}
				catch (Exception e)
				{
					value = "<" + (e.InnerException ?? e).GetType().Name + ">";
				}
				text.AppendLine().Append("  " + name + " = " + value);
			}
			if (commands.Count > 0)
				text.AppendLine().Append("  commands: " + string.Join(", ", commands));
			return text.ToString();
		}

		private static string Format(object value)
		{
			if (value == null)
				return "null";
			if (value is string)
				return "\"" + value + "\"";
			if (value is IEnumerable)
				return "[" + ((IEnumerable)value).Cast<object>().Count() + "]";
			var type = value.GetType();
			return type.IsPrimitive || type.IsEnum || value is DateTime || value is Guid || value is decimal || value is TimeSpan
				? Convert.ToString(value, CultureInfo.InvariantCulture)
				: type.Name;
		}

		private object Resolve(string path)
		{
			var target = path.StartsWith("@") ? presenter.TopScreen?.ViewModel : CurrentOnUi();
			foreach (var segment in path.TrimStart('@').Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (segment.StartsWith("$"))
				{
					var service = typeof(App).Assembly.GetTypes().Single(t => t.IsInterface && t.Name == segment.Substring(1));
					target = Mvx.Resolve(service);
					continue;
				}
				var match = Regex.Match(segment, @"^(\w*)(\(([^()]*)\))?((?:\[\d+\])*)$");
				if (!match.Success)
					throw new ArgumentException("not a path: " + path);
				var name = match.Groups[1].Value;
				if (match.Groups[2].Success)
				{
					var arguments = match.Groups[3].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					var method = Method(target, name, arguments.Length);
					target = method.Invoke(target, method.GetParameters().Select((p, i) => Argument(arguments[i].Trim(), p.ParameterType)).ToArray());
				}
				else if (name.Length > 0)
					target = Member(target, name);
				foreach (Match index in Regex.Matches(match.Groups[4].Value, @"\d+"))
					target = ((IEnumerable)target).Cast<object>().ElementAt(int.Parse(index.Value));
			}
			return target;
		}

		private static object Member(object target, string name)
		{
			var property = target.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
			if (property != null)
				return property.GetValue(target);
			var field = target.GetType().GetField(name);
			if (field != null)
				return field.GetValue(target);
			throw new ArgumentException(target.GetType().Name + " has no " + name);
		}

		private static MethodInfo Method(object target, string name, int arguments)
		{
			return target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments)
				?? throw new ArgumentException(target.GetType().Name + " has no method " + name + " with " + arguments + " arguments");
		}

		private void Set(string path, string text)
		{
			var dot = path.LastIndexOf('.');
			var target = Resolve(dot < 0 ? (path.StartsWith("@") ? "@" : "") : path.Substring(0, dot));
			var name = path.Substring(dot + 1).TrimStart('@');
			var property = target.GetType().GetProperties().First(p => p.Name == name && p.SetMethod != null);
			property.SetValue(target, ToValue(Unquote(text), property.PropertyType));
		}

		private void Run(string path, string parameterText)
		{
			var command = (ICommand)Resolve(path);
			var type = command.GetType();
			var parameter = parameterText == null ? null : Argument(parameterText, type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object));
			if (command.CanExecute(parameter))
				command.Execute(parameter);
			else
				Print(path + " is disabled");
		}

		private void Call(string path, List<string> arguments)
		{
			var dot = path.LastIndexOf('.');
			var target = Resolve(dot < 0 ? (path.StartsWith("@") ? "@" : "") : path.Substring(0, dot));
			var method = Method(target, path.Substring(dot + 1).TrimStart('@').TrimEnd('(', ')'), arguments.Count);
			var result = method.Invoke(target, method.GetParameters().Select((p, i) => Argument(arguments[i], p.ParameterType)).ToArray());
			var task = result as Task;
			if (task != null)
				task.ContinueWith(t => Print("failed: " + t.Exception.InnerException.Message), TaskContinuationOptions.OnlyOnFaulted);
			else if (method.ReturnType != typeof(void))
				Print(Format(result));
		}

		/// <summary>A quoted text is a value; otherwise a path when it leads somewhere, else a value. A callback prints what it is handed.</summary>
		private object Argument(string text, Type type)
		{
			if (typeof(Delegate).IsAssignableFrom(type))
				return GetType().GetMethod(nameof(Callback), BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(type.GetGenericArguments()).Invoke(this, null);
			if (!text.StartsWith("\""))
			{
				try
				{
					var found = Resolve(text);
					if (found == null || type.IsInstanceOfType(found))
						return found;
				}
				catch (Exception)
				{
				}
			}
			return ToValue(Unquote(text), type);
		}

		private static object ToValue(string text, Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (text == "null")
				return null;
			if (type == typeof(string) || type == typeof(object))
				return text;
			if (type.IsEnum)
				return Enum.Parse(type, text, true);
			if (type == typeof(Guid))
				return Guid.Parse(text);
			if (type == typeof(Uri))
				return new Uri(text);
			if (text.StartsWith("{"))
				return JsonConvert.DeserializeObject(text, type);
			if (type == typeof(Stream))
				return File.OpenRead(text);
			if (type.IsAssignableFrom(typeof(int[])))
				return text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		private Action<T> Callback<T>() => value => Print("callback: " + (value is Stream stream ? stream.Length + " bytes" : Format(value)));

		private static string Unquote(string text)
		{
			return text.Length > 1 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
		}
	}
}
