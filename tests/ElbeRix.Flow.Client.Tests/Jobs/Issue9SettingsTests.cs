using ElbeRix.Flow.Client.MvvmCross.ViewModels.Home;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Jobs
{
    /// <summary>Issue 9: the settings (J39, J40).</summary>
    [Collection("Program")]
    public class Issue9SettingsTests
    {
        private static UserSettingsViewModel OpenSettings(TestProgram program)
        {
            program.Do("run SettingsSelectedCommand");
            return program.WaitFor<UserSettingsViewModel>();
        }

        // J39: a new language is asked about; declined, the picker goes back; confirmed, it is the session's at the next sign-in.
        [Fact]
        public void ANewLanguageIsTheSessionsAfterSigningInAgain()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                var settings = OpenSettings(program);
                program.Do("set CurrentLanguage Deutsch", "answer no", "wait");
                Assert.Equal("English", settings.CurrentLanguage);
                Assert.False(settings.PendingLanguageChange);

                program.Do("set CurrentLanguage Deutsch", "answer yes");
                Issue8.Eventually(() => settings.PendingLanguageChange);
                program.Do("run CloseSettingsCommand", "run LogoutMenuCommand", "answer yes");
                Assert.Equal("Einstellungen", program.SignIn().SettingsText);
                Assert.False(OpenSettings(program).PendingLanguageChange);
            }
        }

        // J39 error path: a language the server refuses to save is said so and not pending.
        [Fact]
        public void ALanguageTheServerRefusesIsNotPending()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                var settings = OpenSettings(program);
                Issue8.SignInElsewhere(program.Address);
                program.Do("set CurrentLanguage Deutsch", "answer yes");
                Issue9.Saw(program, "error: The language could not be saved.");
                Assert.False(settings.PendingLanguageChange);
            }
        }

        // J40: the device settings stay in the preferences; with the offline-data prompt off, expired data is not offered.
        [Fact]
        public void TheDeviceSettingsAreKept()
        {
            using (var program = TestProgram.Start())
            {
                program.SignIn();
                program.Do("run SettingsSelectedCommand", "set KeyboardCompatibility false", "set UseFrontCameraIfAvailable true", "set ErrorSound true",
                    "set PromptOfflineDataRefresh false", "run CloseSettingsCommand");
                var settings = OpenSettings(program);
                Assert.False(settings.KeyboardCompatibility);
                Assert.True(settings.UseFrontCameraIfAvailable);
                Assert.True(settings.ErrorSound);
                Assert.False(settings.ErrorVibration);

                program.Do("run CloseSettingsCommand", "run ReloadMenusAndExecutionsCommand", "wait");
                Assert.Empty(program.Printed("? Offline data expired"));
            }
        }
    }
}
