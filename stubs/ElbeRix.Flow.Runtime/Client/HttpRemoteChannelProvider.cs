// Stand-in for the maker's client runtime: its remote channel, JSON over HTTP to the Flow server.
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace ElbeRix.Flow.Client
{
	/// <summary>
	/// Creates the HTTP channels to a Flow server. The bearer token, when the function gives one,
	/// goes with every call.
	/// </summary>
	public class HttpRemoteChannelProvider : IRemoteChannelProvider
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly Func<string> bearerTokenOrNull;

		public HttpRemoteChannelProvider(Func<string> bearerTokenOrNull)
		{
			this.bearerTokenOrNull = bearerTokenOrNull;
		}

		public IRemoteChannel CreateChannel(string serverAddress)
		{
			return new HttpRemoteChannel(serverAddress.TrimEnd('/'), bearerTokenOrNull);
		}

		class HttpRemoteChannel : IRemoteChannel
		{
			readonly string serverAddress;
			readonly Func<string> bearerTokenOrNull;

			public HttpRemoteChannel(string serverAddress, Func<string> bearerTokenOrNull)
			{
				this.serverAddress = serverAddress;
				this.bearerTokenOrNull = bearerTokenOrNull;
			}

			public RemoteResponse Get(string path, Dictionary<string, string> arguments)
			{
				return Send(HttpMethod.Get, path, arguments, null);
			}

			public RemoteResponse Post(string path, Dictionary<string, string> arguments, Stream body)
			{
				return Send(HttpMethod.Post, path, arguments, body);
			}

			/// <summary>
			/// A failure answer throws FlowServerFailureException; an unreachable server throws
			/// HttpRequestException, a timeout TaskCanceledException.
			/// </summary>
			RemoteResponse Send(HttpMethod method, string path, Dictionary<string, string> arguments, Stream body)
			{
				var query = arguments == null || arguments.Count == 0 ? "" : "?" + string.Join("&",
					arguments.Select(a => Uri.EscapeDataString(a.Key) + "=" + Uri.EscapeDataString(a.Value ?? "")));
				var request = new HttpRequestMessage(method, serverAddress + "/" + path + query);
				if (body != null)
				{
					request.Content = new StreamContent(body);
					request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
				}
				var token = bearerTokenOrNull?.Invoke();
				if (!string.IsNullOrEmpty(token))
				{
					request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
				}
				using (var response = http.Send(request))
				{
					var content = new MemoryStream();
					response.Content.ReadAsStream().CopyTo(content);
					content.Position = 0;
					if (!response.IsSuccessStatusCode)
					{
						FlowServerFailure failure = null;
						try
						{
							failure = JsonConvert.DeserializeObject<FlowServerFailure>(new StreamReader(content).ReadToEnd());
						}
						catch (JsonException)
						{
						}
						throw new FlowServerFailureException(failure ?? new FlowServerFailure
						{
							Reason = response.StatusCode == HttpStatusCode.NotFound ? FlowServerFailureReason.NotFound : FlowServerFailureReason.ServerError,
							DetailText = (int)response.StatusCode + " " + response.ReasonPhrase
						});
					}
					return new RemoteResponse(content);
				}
			}
		}
	}
}
