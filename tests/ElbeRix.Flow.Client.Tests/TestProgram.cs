using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ElbeRix.Flow.Host;
using ElbeRix.Flow.Server;
using Xunit;

namespace ElbeRix.Flow.Client.Tests
{
    /// <summary>
    /// The program as a test drives it: the server stand-in on a free loopback port, with the data
    /// file shipped beside it, and the client started through the host's own setup (FlowHost.Start),
    /// commanded with the host's command lines and inspected through FlowHost.Current.
    ///
    /// A fresh program per test: App allows one instance per process, so all tests share the one App
    /// the first start creates (with the host's default client type and screen size). Every Start
    /// gives a new server and a new, empty data folder, so FlowHost.Start registers fresh platform
    /// services over a fresh file store, preferences and secure store, and runs App.Initialize and
    /// the registered IMvxAppStart again: the program starts as on a newly installed device.
    /// Tests that start the program belong to the "Program" collection, so they run one at a time.
    /// </summary>
    public sealed class TestProgram : IDisposable
    {
        public static readonly TimeSpan Patience = TimeSpan.FromSeconds(30);

        private TestProgram(string[] hostArguments)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = FlowServer.Start(port, Path.Combine(AppContext.BaseDirectory, "flow-data.json"));
            Address = "http://127.0.0.1:" + port;
            Environment.SetEnvironmentVariable("FLOW_PIN_SERVICE_URL", Address + "/PinWebService/PinCodeService.svc");
            DataFolder = Path.Combine(Path.GetTempPath(), "flow-test-" + Guid.NewGuid().ToString("N"));
            Options = HostOptions.Parse(hostArguments);
            Options.DataFolder = DataFolder;
            Options.Output = TextWriter.Synchronized(Output);
            Host = FlowHost.Start(Options);
        }

        public FlowServer Server { get; }

        public string Address { get; }

        public string DataFolder { get; }

        public FlowHost Host { get; private set; }

        /// <summary>The host's options: its command-line arguments, this data folder and output.</summary>
        public HostOptions Options { get; }

        /// <summary>All the host printed: screens, dialogs, errors.</summary>
        public StringWriter Output { get; } = new StringWriter();

        /// <summary>Starts the program with the host's command-line arguments, such as "--mdm", "server,user".</summary>
        public static TestProgram Start(params string[] hostArguments) => new TestProgram(hostArguments);

        /// <summary>Ends the program and starts it again on the same device: its data folder is kept.</summary>
        public void Restart()
        {
            Host.Dispose();
            Host = FlowHost.Start(Options);
        }

        /// <summary>Runs host commands, one per line.</summary>
        public void Do(params string[] lines)
        {
            foreach (var line in lines)
                Host.Execute(line);
        }

        public T WaitFor<T>() where T : class
        {
            Assert.True(Host.WaitFor(typeof(T).Name, Patience), "waiting for " + typeof(T).Name + ":\n" + Output);
            return Assert.IsType<T>(Host.Current);
        }

        public void Dispose()
        {
            Host.Dispose();
            Server.Dispose();
            Directory.Delete(DataFolder, true);
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection
    {
    }
}
