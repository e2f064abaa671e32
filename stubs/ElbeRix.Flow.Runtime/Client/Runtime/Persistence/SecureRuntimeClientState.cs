// Stand-in for the maker's client runtime: the client's state, its keys and tokens kept in the secure storage.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Client.Runtime.Persistence
{
	public class SecureRuntimeClientState : RuntimeClientState
	{
		internal const string StateEntry = "RuntimeClientState";
		const string SecureKey = "RuntimeClientState";

		readonly FlowSession flowSession;
		readonly IClientSecureStorage secureStorage;

		public SecureRuntimeClientState(FlowClient flowClient, FlowServerContact contact, FlowSession flowSession, RuntimeSession runtimeSession, IClientSecureStorage secureStorage)
		{
			FlowClient = flowClient;
			ServerContact = contact;
			Session = runtimeSession;
			this.flowSession = flowSession;
			this.secureStorage = secureStorage;
		}

		/// <summary>
		/// Writes the server contact and the session to the state storage; the sitting's keys and
		/// the OpenID tokens go to the secure storage only.
		/// </summary>
		public override void Save(IPersistentStorage stateStorage, FlowClientContext clientContext)
		{
			if (ServerContact == null)
			{
				base.Save(stateStorage, clientContext);
				secureStorage.Delete(SecureKey);
				return;
			}
			var saved = new SavedState { ServerAddress = FlowClient.ServerAddress, ServerInfo = ServerContact.ServerInfo, LoginOptions = ServerContact.Options };
			if (flowSession != null)
			{
				saved.Session = JsonConvert.DeserializeObject<SharedSession>(JsonConvert.SerializeObject(flowSession.SharedSession));
				saved.Session.SessionKey = saved.Session.SittingKey = Guid.Empty;
				saved.Theme = flowSession.ActiveTheme;
				saved.Runtime = Session?.Data;
				var keys = new SecureState
				{
					SessionKey = flowSession.SharedSession.SessionKey,
					SittingKey = flowSession.SharedSession.SittingKey,
					OpenIdAuthenticationInfo = flowSession.OpenIdAuthenticationInfo,
				};
				secureStorage.Write(SecureKey, JsonConvert.SerializeObject(keys));
			}
			else
			{
				secureStorage.Delete(SecureKey);
			}
			string json;
			lock (saved.Runtime ?? new object())
				json = JsonConvert.SerializeObject(saved);
			stateStorage.WriteEntry(StateEntry, s =>
			{
				var bytes = Encoding.UTF8.GetBytes(json);
				s.Write(bytes, 0, bytes.Length);
			});
		}

		/// <summary>The saved state, or an empty one; a state that cannot be read throws RuntimeClientStateException.</summary>
		public static RuntimeClientState Read(IPersistentStorage stateStorage, FlowClientContext clientContext, IClientSecureStorage clientSecureStorage)
		{
			if (!stateStorage.ContainsEntry(StateEntry))
				return new SecureRuntimeClientState(null, null, null, null, clientSecureStorage);
			try
			{
				SavedState saved;
				using (var reader = new StreamReader(stateStorage.ReadEntry(StateEntry)))
					saved = JsonConvert.DeserializeObject<SavedState>(reader.ReadToEnd());
				var client = new FlowClient(saved.ServerAddress, clientContext);
				var contact = new FlowServerContact(client, saved.ServerInfo, saved.LoginOptions);
				if (saved.Session == null)
					return new SecureRuntimeClientState(client, contact, null, null, clientSecureStorage);
				var keys = JsonConvert.DeserializeObject<SecureState>(clientSecureStorage.ReadOrNull(SecureKey)
					?? throw new InvalidDataException("The secure storage holds no keys for the saved sitting."));
				saved.Session.SessionKey = keys.SessionKey;
				saved.Session.SittingKey = keys.SittingKey;
				var session = new FlowSession(contact, saved.Session, keys.OpenIdAuthenticationInfo) { ActiveTheme = saved.Theme };
				var runtimeSession = new RuntimeSession(session, saved.Runtime ?? new RuntimeSession.Saved());
				return new SecureRuntimeClientState(client, contact, session, runtimeSession, clientSecureStorage);
			}
			catch (Exception e)
			{
				throw new RuntimeClientStateException("The saved state could not be read: " + e.Message, e);
			}
		}

		/// <summary>Removes every saved state and key; gives the empty state.</summary>
		public static RuntimeClientState DeleteAll(IPersistentStorage stateStorage, IClientSecureStorage clientSecureStorage)
		{
			stateStorage.DeleteAll();
			clientSecureStorage.Delete(SecureKey);
			return new SecureRuntimeClientState(null, null, null, null, clientSecureStorage);
		}

		class SavedState
		{
			public string ServerAddress { get; set; }

			public SharedServerInfo ServerInfo { get; set; }

			public FlowServerContact.LoginOptions LoginOptions { get; set; }

			public SharedSession Session { get; set; }

			public SharedTheme Theme { get; set; }

			public RuntimeSession.Saved Runtime { get; set; }
		}

		class SecureState
		{
			public Guid SessionKey { get; set; }

			public Guid SittingKey { get; set; }

			public SharedOpenIdAuthenticationInfo OpenIdAuthenticationInfo { get; set; }
		}
	}
}
