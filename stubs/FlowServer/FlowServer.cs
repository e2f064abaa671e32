// Stand-in for the Flow server: JSON over HTTP on 127.0.0.1, answering from its data file and keeping what it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ElbeRix.Flow.Communication.DC;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElbeRix.Flow.Server
{
	/// <summary>
	/// Each route is a path; arguments come in the query, bodies as JSON. A failure is answered
	/// with an error status and a body {"Reason": ..., "DetailText": ...}. Requests are answered
	/// one at a time.
	/// </summary>
	public partial class FlowServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, Func<Request, object>> routes = new Dictionary<string, Func<Request, object>>(StringComparer.OrdinalIgnoreCase);
		readonly FlowData data;

		FlowServer(int port, string dataFile)
		{
			data = JsonConvert.DeserializeObject<FlowData>(File.ReadAllText(dataFile));
			Address = "http://127.0.0.1:" + port;
			AddSessionRoutes();
			AddWorkRoutes();
			AddEngineRoutes();
			listener.Prefixes.Add(Address + "/");
		}

		/// <summary>Starts the server on 127.0.0.1 at the port, with the data file's contents.</summary>
		public static FlowServer Start(int port, string dataFile)
		{
			var server = new FlowServer(port, dataFile);
			server.listener.Start();
			new Thread(server.Serve) { IsBackground = true, Name = "FlowServer" }.Start();
			return server;
		}

		/// <summary>The server's base address, such as http://127.0.0.1:5000.</summary>
		public string Address { get; }

		public void Dispose()
		{
			listener.Close();
		}

		partial void AddEngineRoutes();

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			var response = context.Response;
			var path = context.Request.Url.AbsolutePath.Trim('/');
			object result;
			try
			{
				var request = new Request(context);
				if (path.EndsWith("PinCodeService.svc", StringComparison.OrdinalIgnoreCase))
					result = AnswerPinService(request);
				else if (routes.TryGetValue(path, out var route))
					result = route(request);
				else
					throw new Failure(HttpStatusCode.NotFound, "NotFound", "No route " + path + ".");
			}
			catch (Failure f)
			{
				response.StatusCode = (int)f.Status;
				result = new { f.Reason, DetailText = f.Message };
			}
			byte[] bytes;
			if (result is byte[] image)
			{
				response.ContentType = "image/png";
				bytes = image;
			}
			else if (result is XDocument soap)
			{
				response.ContentType = "text/xml; charset=utf-8";
				bytes = Encoding.UTF8.GetBytes(soap.ToString(SaveOptions.DisableFormatting));
			}
			else
			{
				response.ContentType = "application/json";
				bytes = result == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
			}
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		/// <summary>An address from the data, where a leading "/" means this server.</summary>
		string Resolve(string address)
		{
			return address != null && address.StartsWith("/") ? Address + address.TrimEnd('/') : address;
		}

		SharedMultilanguageString Text(string text)
		{
			return new SharedMultilanguageString(data.ServerInfo.Languages[0].Code, text);
		}

		class Request
		{
			readonly HttpListenerContext context;

			public Request(HttpListenerContext context)
			{
				this.context = context;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					Body = reader.ReadToEnd();
			}

			public string Body { get; }

			public T BodyAs<T>()
			{
				return JsonConvert.DeserializeObject<T>(Body) ?? throw new Failure(HttpStatusCode.BadRequest, "UserError", "The request has no body.");
			}

			public string Arg(string name)
			{
				return context.Request.QueryString[name] ?? throw new Failure(HttpStatusCode.BadRequest, "UserError", "The argument " + name + " is missing.");
			}

			public string ArgOrNull(string name)
			{
				return context.Request.QueryString[name];
			}

			public Guid GuidArg(string name)
			{
				return Guid.TryParse(Arg(name), out var guid) ? guid : throw new Failure(HttpStatusCode.BadRequest, "UserError", "The argument " + name + " is not an identity.");
			}

			/// <summary>The token of an "Authorization: Bearer" header, or null.</summary>
			public string BearerTokenOrNull
			{
				get
				{
					var header = context.Request.Headers["Authorization"];
					return header != null && header.StartsWith("Bearer ") ? header.Substring(7) : null;
				}
			}
		}

		/// <summary>Thrown by a route: answered with the status and {Reason, DetailText}.</summary>
		class Failure : Exception
		{
			public Failure(HttpStatusCode status, string reason, string detailText) : base(detailText)
			{
				Status = status;
				Reason = reason;
			}

			public HttpStatusCode Status { get; }

			public string Reason { get; }
		}

		/// <summary>A blank white PNG image of the size.</summary>
		static byte[] BlankPng(int width, int height)
		{
			var raw = new MemoryStream();
			using (var zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (var y = 0; y < height; y++)
				{
					zlib.WriteByte(0);
					zlib.Write(Enumerable.Repeat((byte)255, width * 3).ToArray(), 0, width * 3);
				}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] content)
		{
			var typed = Encoding.ASCII.GetBytes(type).Concat(content).ToArray();
			var number = new byte[4];
			BigEndian(number, 0, content.Length);
			png.Write(number, 0, 4);
			png.Write(typed, 0, typed.Length);
			var crc = 0xFFFFFFFFu;
			foreach (var b in typed)
			{
				crc ^= b;
				for (var k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(number, 0, (int)~crc);
			png.Write(number, 0, 4);
		}

		static void BigEndian(byte[] bytes, int at, int value)
		{
			for (var i = 0; i < 4; i++)
				bytes[at + i] = (byte)(value >> (24 - 8 * i));
		}
	}
}
