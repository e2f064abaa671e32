using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Client.MvvmCross.Storage;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.Calendar;
using ElbeRix.Flow.Client.MvvmCross.ViewModels.Execution.Controls.GridView;
using ElbeRix.Flow.Client.Persistence;
using ElbeRix.Flow.Client.Runtime;
using ElbeRix.Flow.Client.Runtime.Menu;
using ElbeRix.Flow.Client.Runtime.Persistence;
using ElbeRix.Flow.Client.Runtime.TypeConverters;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Communication.DC.Administration.Branding;
using ElbeRix.Flow.Engine.Model;
using ElbeRix.Flow.Engine.Runtime;
using ElbeRix.Flow.Engine.Runtime.Data.SQLite.Platform;
using ElbeRix.Flow.Engine.Runtime.UI.Grid;
using ElbeRix.Framework;
using ElbeRix.Framework.Serialization;
using ElbeRix.Framework.Serialization.Reflection;
using ElbeRix.Framework.Util;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.IO;
using ElbeRix.Framework.Json;
using ElbeRix.Flow.Client;
using ElbeRix.Flow.Client.MvvmCross;
using Cirrious.CrossCore;
using System.Reflection;
using Cirrious.CrossCore.Core;

namespace ElbeRix.Flow.Client.MvvmCross
{
    /// <summary>
    /// The main application's app class
    /// </summary>
    public class App : MvxApplication
    {
        #region Local Fields
        private readonly string languageCode;

        private readonly string deviceId;

        private readonly string deviceName;

        private readonly int clientIconSize;

        private readonly SessionQueueExecutor queueExecutor;

        private readonly float[] iconScaleFactors;

        private readonly SharedClientType operatingSystem;

        private const string SERVER_ADDRESSES_KEY = "ServerAddresses";

        private bool isLargeScreen;

        public readonly OfflinePeriodTimer OfflinePeriodTimer;

		public static StartOrContinueWorkflowMessage StartWorkflowLinkOrNull;

		

		#endregion
		 

		#region Singelton

		/// <summary>
		/// Gets the instance of the class
		/// </summary>
		/// <value>The instance.</value>
		public static App Instance { get; private set; }

		

		#endregion



		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="App"/> class.
		/// </summary>
		/// <param name="languageCode">language code of the preferred language</param>
		/// <param name="deviceName">the name of the used device</param>
		/// <param name="operatingSystem">the operating system of the used device</param>
		/// <param name="isLargeScreen">true, if the used device is large enough for two input controls arranged in the input parameter screen, false otherwise</param>
		public App(string languageCode, string deviceId, string deviceName, SharedClientType operatingSystem, bool isLargeScreen, int clientIconSize, IEnumerable<float> iconScaleFactors, ISQLitePlatform sqlitePlatform = null)
		{
            // Only one App may exist because Instance is static and the rest of the client reaches
            // shared state through it; a second construction throws.
            if (Instance != null)
            {
                throw new ProgrammerSanityException("There is only supposed to be one of these.");
            }

            this.SQLitePlatform = sqlitePlatform;
			// Instance is set early in the constructor, so anything the constructor starts can
			// already reach App.Instance.
			Instance = this;
			this.languageCode = languageCode;
			this.deviceId = deviceId;
			this.deviceName = deviceName;
			this.operatingSystem = operatingSystem;
			this.isLargeScreen = isLargeScreen;
			this.clientIconSize = clientIconSize;
			// Copied to an array here, so later changes to the caller's sequence don't alter
			// IconScaleFactors.
			this.iconScaleFactors = iconScaleFactors.ToArray();
			// The executor asks for the session each time it needs one, so it always sees the
			// current State, which SaveState replaces; it gets null until a state with a runtime
			// session exists.
			this.queueExecutor = new SessionQueueExecutor(() =>
			{
				if (this.State == null || !this.State.HasRuntimeSession)
				{
					return null;
				}

                return this.State.RuntimeSession;
			});
            // The timer resolves this service now, before Initialize registers the services.
            Mvx.LazyConstructAndRegisterSingleton<ISyncSettingsService, SyncSettingsService>();
            OfflinePeriodTimer = new OfflinePeriodTimer();
            // Started in the constructor, before Initialize has set State; the session callback
            // covers this by returning null while State is null.
            this.queueExecutor.Start();
            SuitcaseDownloadDelegates = new Dictionary<Guid, ViewModels.SuitcaseViewModelDownloadDelegate>();
		}
		#endregion

        public Dictionary<Guid, ViewModels.SuitcaseViewModelDownloadDelegate> SuitcaseDownloadDelegates { get; private set; }

		/// <summary>
		/// the active theme is used to control all kinds of aspects of the client
		/// at runtime. the theme is defined in the business solution
		/// </summary>
		/// <value>The active theme.</value>
		public SharedTheme ActiveTheme
		{
			get
			{
                // Falls back to the default theme whenever there is no state, no runtime session
                // or no theme on the session.
                return this.State?.RuntimeSession?.FlowSession.ActiveTheme ?? SharedTheme.DefaultTheme;
			}
		}

        private ISQLitePlatform SQLitePlatform { get; set; }

		#region Initialize

		/// <summary>
		/// Pack the persistent state context
		/// </summary>
		public override void Initialize()
		{
			// Registers every creatable type whose name ends in "Service" under its interfaces, so
			// the resolves below only work after this line.
			this.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();
			StateStorage = new FilePersistentStorage("State");
			GeneralStorage = new FilePersistentStorage("General");
			IconStorage = new IconStorage("Icon", this.clientIconSize);
			var channelProvider = Mvx.Resolve<IRemoteChannelProviderProviderService>()
				.CreateRemoteChannelProvider(new OpenIdTokenService());
			var formatter = new ReflectionFormatter(typeof(Workflow).GetTypeInfo().Assembly, typeof(FlowClient).GetTypeInfo().Assembly, typeof(RuntimeSession).GetTypeInfo().Assembly);
			var jsonWriter = new ElbeRix.Framework.Json.JsonDotNetWriter();
			var typeResolver = ReflectionTypeResolver.Instance;
			// The general storage is passed twice, once for each of the two storage parameters the
			// context takes; the client size is LARGE only for large screens, otherwise SMALL.
			this.ClientContext = new FlowClientContext(channelProvider, this.GeneralStorage, this.GeneralStorage, this.IconStorage, formatter, jsonWriter, typeResolver, this.languageCode, this.deviceId, this.deviceName, this.operatingSystem, this.isLargeScreen ? SharedClientSize.Large : SharedClientSize.Small, true, FlowClientRuntimeContextTypeConverters.DefaultResolver, new ConnectivityStatusProvider());
            ClientContext.SQLitePlatform = this.SQLitePlatform;
			this.ClientSecureStorage = Mvx.Resolve<IClientSecureStorage>();
			try
			{
				// Reads the saved login state; the start screen chosen by AppStart depends on what
				// this state holds.
				this.State = SecureRuntimeClientState.Read(this.StateStorage, this.ClientContext, this.ClientSecureStorage);
				this.RegisterAppStart(new AppStart());
			}
			catch (RuntimeClientStateException ex)
			{
				// A state that can't be read is wiped from both the file storage and the secure
				// storage, leaving an empty state, and the error is handed to AppStart so the
				// first screen can show its message.
				this.State = SecureRuntimeClientState.DeleteAll(this.StateStorage, this.ClientSecureStorage);

				this.RegisterAppStart(new AppStart(ex));
			}
			finally
			{
				// Runs whether reading the state succeeded or failed, so these proxies and the
				// server list are always set after Initialize. An exception other than
				// RuntimeClientStateException still leaves the method after this block.
				this.JobReuseProxy = new ReuseProxy<System.Guid, Job>();
				this.SubTaskProxy = new Dictionary<Guid, ISubTask>();
                this.ServerAddresses = ReadServerAddresses();
			}
		}
        #endregion

        #region Properties

        /// <summary>
        /// A placeholder for the filled in job reuse proxy (if exists)
        /// </summary>
        public ReuseProxy<System.Guid, Job> JobReuseProxy { get; private set; }

        /// <summary>
        /// A placeholder for the filled in sub task proxy (if exists)
        /// </summary>
        public IDictionary<System.Guid, ISubTask> SubTaskProxy { get; private set; }
        
        /// <summary>
        /// A placeholder for the filled in inbox workflow (if exists)
        /// </summary>
        public Inbox InboxProxy { get; set; }

        /// <summary>
        /// A placeholder for the filled in gridRow for the detail view
        /// </summary>
        public GridRow GridRowDetailProxy { get; set; }

        /// <summary>
        /// A placeholder for the filled in GridView (if exists)
        /// </summary>
        public GridViewModel GridProxy { get; set; }

        /// <summary>
        /// A placeholder for the filled in CalendarView (if exists)
        /// </summary>
        public CalendarViewModel CalendarProxy { get; set; }

        /// <summary>
        /// Context information that are necessary to run a FlowClient.
        /// </summary>
        public FlowClientContext ClientContext { get; private set; }

        /// <summary>
        /// The persistent storage of the current flow client state.
        /// </summary>
        public FilePersistentStorage StateStorage { get; private set; }

        /// <summary>
        /// The general persistent storage.
        /// </summary>
        public FilePersistentStorage GeneralStorage { get; private set; }

        /// <summary>
        /// The general persistent storage for icons.
        /// </summary>
        public IIconStorage IconStorage { get; private set; }

        /// <summary>
        /// The secure storage for tokens.
        /// </summary>
        public IClientSecureStorage ClientSecureStorage { get; private set; }

        /// <summary>
        /// Last read or written state.
        /// </summary>
        public RuntimeClientState State { get; private set; }

        public List<ServerDropDownViewModel> ServerAddresses { get; private set; }

        public IEnumerable<float> IconScaleFactors
        {
            get
            {
                return this.iconScaleFactors;
            }
        }

        public string DeviceId
        {
            get
            {
                return this.deviceId;
            }
        }

        #endregion

        public void SaveServerAddress(ServerDropDownViewModel serverDropDownViewModel)
        {

                // URLs are compared exactly, so the same server written with different case or a
                // trailing slash is stored twice; a known URL leaves the list and storage
                // untouched.
                if (!ServerAddresses.Select(server => server.Url).Contains(serverDropDownViewModel.Url))
                {
                    this.ServerAddresses.Add(serverDropDownViewModel);
                    // The old entry is deleted before the whole list is written again, so the
                    // stored list always matches ServerAddresses in memory.
                    if(GeneralStorage.ContainsEntry(SERVER_ADDRESSES_KEY))
                    GeneralStorage.DeleteEntry(SERVER_ADDRESSES_KEY);

                    var serializer = new JsonDotNetSerializer();
                    GeneralStorage.WriteEntry(SERVER_ADDRESSES_KEY, s => serializer.Serialize(this.ServerAddresses, s));
                }
           }

        private List<ServerDropDownViewModel> ReadServerAddresses()
        {
            using (Stream s = this.GeneralStorage.ReadEntry(SERVER_ADDRESSES_KEY))
            {
                // A missing entry, an unreadable stream or a null result all give an empty list,
                // so ServerAddresses is never null after Initialize.
                if (s != null && s.CanRead)
                {
                    List<ServerDropDownViewModel> addresses = new JsonDotNetSerializer().Deserialize<List<ServerDropDownViewModel>>(s);

                    if(addresses == null)
                        return new List<ServerDropDownViewModel>();

                    return addresses;
                }else
                    return new List<ServerDropDownViewModel>();

            } 
        }

        #region Save State
        public void SaveState(FlowServerContact contact)
        {
            // Keeps only the client and server contact, with no flow session or runtime session,
            // so the next start opens the enter screen rather than home.
            this.State = new SecureRuntimeClientState(contact.FlowClient, contact, null, null, this.ClientSecureStorage);
            this.State.Save(this.StateStorage, this.ClientContext);
        }

        public void SaveState(RuntimeSession session)
        {
            // Stores the full session chain, so the next start goes straight to a runtime session.
            this.State = new SecureRuntimeClientState(session.FlowSession.FlowClient, session.FlowSession.FlowServerContact, session.FlowSession, session, this.ClientSecureStorage);
            this.State.Save(this.StateStorage, this.ClientContext);
        }

        public void SaveState(RuntimeClientState state)
        {
            this.State = state;
            this.State.Save(this.StateStorage, this.ClientContext);
        }
        #endregion
    }
}
