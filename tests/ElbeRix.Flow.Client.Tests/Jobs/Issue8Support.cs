using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    /// <summary>The steps the issue-8 tests share: signing in as a user does, another device's calls, what was printed.</summary>
    static class Issue8
    {
        static readonly HttpClient http = new HttpClient();

        /// <summary>From Unconnected (connecting to the address) or Enter to Home, as anna with her Flow and SAP passwords.</summary>
        public static HomeViewModel SignIn(this TestProgram program, string address = null)
        {
            var asked = program.Printed("? Offline workflows").Length;
            if (program.Host.Current is UnconnectedViewModel)
                program.Do("set ServerAddress " + (address ?? program.Address), "run TryConnectCommand");
            program.WaitFor<EnterViewModel>();
            program.Do("set UserName anna", "run EnterCommand", "wait ExternalCredentialsViewModel",
                "set ExternalCredentialsDataSource[1].Password anna1", "set ExternalCredentialsDataSource[2].Password sap1", "run LoginCommand");
            var home = program.WaitFor<HomeViewModel>();
            // A first sign-in on the device turns automatic reloading off and says so.
            if (program.Printed("? Offline workflows").Length > asked)
                program.Do("answer OK");
            return home;
        }

        /// <summary>The lines printed that start with the text.</summary>
        public static string[] Printed(this TestProgram program, string start)
        {
            return program.Output.ToString().Split('\n').Where(l => l.StartsWith(start)).ToArray();
        }

        /// <summary>Until the condition holds, for background work that the host's wait does not see.</summary>
        public static void Eventually(Func<bool> condition)
        {
            var deadline = DateTime.Now + TestProgram.Patience;
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "the condition did not come true");
                Thread.Sleep(50);
            }
        }

        /// <summary>Anna signs in on another device: her sitting there, which becomes the active one.</summary>
        public static Guid SignInElsewhere(string address)
        {
            var body = "{\"FlowPassword\":\"anna1\",\"ExternalCredentialInfos\":[{\"Domain\":\"SAP\",\"Password\":\"sap1\"}]}";
            var answer = http.PostAsync(address + "/StartSession?USER=anna", new StringContent(body, Encoding.UTF8, "application/json")).Result;
            return JsonConvert.DeserializeObject<SharedSession>(answer.Content.ReadAsStringAsync().Result).SittingKey;
        }

        /// <summary>The server's answer to a ping in the sitting: OK, Conflict (taken over) or Unauthorized (ended).</summary>
        public static HttpStatusCode Ping(string address, Guid sitting)
        {
            return http.GetAsync(address + "/Ping?SITTING=" + sitting).Result.StatusCode;
        }

        public static void EndSitting(string address, Guid sitting)
        {
            http.PostAsync(address + "/LogOut?SITTING=" + sitting, new StringContent("")).Wait();
        }

        /// <summary>A second server stand-in on a free port, its data the shipped file's with the change made.</summary>
        public static FlowServer ServerWith(Action<JObject> change)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "flow-data.json")));
            change(data);
            var file = Path.GetTempFileName();
            File.WriteAllText(file, data.ToString());
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            try
            {
                return FlowServer.Start(port, file);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
