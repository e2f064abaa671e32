/*
 * Drives a freshly started program from the Unconnected screen to the Enter screen by typing the
 * server address without its scheme and checks the client stores the full address.
 */
using ElbeRix.Flow.Client.MvvmCross.ViewModels;
using Xunit;

namespace ElbeRix.Flow.Client.Tests
{
    // J1/J2: a new device starts on the Unconnected screen; typing the server's address connects.
    [Collection("Program")]
    public class StartTests
    {
        [Fact]
        public void TypingTheServerAddressConnectsAndOpensTheEnterScreen()
        {
            using (var program = TestProgram.Start())
            {
                Assert.IsType<UnconnectedViewModel>(program.Host.Current);

                program.Do("set ServerAddress " + program.Address.Substring("http://".Length), "run TryConnectCommand");

                var enter = program.WaitFor<EnterViewModel>();
                // The client must restore the scheme.
                Assert.Equal(program.Address, enter.Contact.FlowClient.ServerAddress);
            }
        }
    }
}
