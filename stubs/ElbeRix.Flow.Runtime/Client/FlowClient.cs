// Stand-in for the maker's client runtime: the client of one Flow server, at its address.
using System.Net.Http;
using Newtonsoft.Json;

namespace ElbeRix.Flow.Client
{
	public class FlowClient
	{
		public FlowClient(string serverAddress, FlowClientContext clientContext)
		{
			ServerAddress = serverAddress;
			ClientContext = clientContext;
		}

		public string ServerAddress { get; }

		public FlowClientContext ClientContext { get; }

		public string LanguageCode => ClientContext.LanguageCode;

		public IRemoteChannel CreateRemoteChannel()
		{
			return ClientContext.ChannelProvider.CreateChannel(ServerAddress);
		}

		/// <summary>Reads the server's info and login options.</summary>
		public ContactResult MakeContact()
		{
			try
			{
				var serverInfo = Send<SharedServerInfo>("ServerInfo", null, null);
				var loginOptions = Send<FlowServerContact.LoginOptions>("LoginOptions", null, null);
				return new ContactResult(new FlowServerContact(this, serverInfo, loginOptions), null);
			}
			catch (FlowServerFailureException e)
			{
				return new ContactResult(null, new FlowServerContactFailure(FlowServerContactFailure.ContactFailureReason.ServerFailure, e.Failure, e));
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
			{
				return new ContactResult(null, new FlowServerContactFailure(FlowServerContactFailure.ContactFailureReason.TransportFailure, null, e));
			}
			catch (Exception e)
			{
				return new ContactResult(null, new FlowServerContactFailure(FlowServerContactFailure.ContactFailureReason.OtherFailure, null, e));
			}
		}

		/// <summary>
		/// A JSON call to the server; a null body means GET, a string body goes as it is; T string
		/// gives the answer's text, T Stream its bytes. A failure becomes a FlowClientUserMessageException of the matching kind.
		/// </summary>
		internal T Call<T>(string path, Dictionary<string, string> arguments, object bodyOrNull)
		{
			try
			{
				return Send<T>(path, arguments, bodyOrNull);
			}
			catch (FlowServerFailureException e)
			{
				throw new FlowClientUserMessageException(e);
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
			{
				throw new FlowClientUserMessageException("The Flow server could not be reached.", e) { IsNetworkError = true, DetailText = e.Message };
			}
		}

		T Send<T>(string path, Dictionary<string, string> arguments, object bodyOrNull)
		{
			var channel = CreateRemoteChannel();
			RemoteResponse response;
			if (bodyOrNull == null)
			{
				response = channel.Get(path, arguments);
			}
			else
			{
				var json = bodyOrNull as string ?? JsonConvert.SerializeObject(bodyOrNull);
				response = channel.Post(path, arguments, new MemoryStream(Encoding.UTF8.GetBytes(json)));
			}
			if (typeof(T) == typeof(Stream))
				return (T)(object)response.ResponseBody;
			using (response)
			{
				var text = new StreamReader(response.ResponseBody).ReadToEnd();
				if (typeof(T) == typeof(string))
					return (T)(object)text;
				return JsonConvert.DeserializeObject<T>(text);
			}
		}
	}
}
