using BriviRel.Core;
using BriviRel.Core.Views;
using Xunit;

namespace BriviRel.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstInstallSetsUpLocalDataThenShowsLogin()
        {
            AppHost.ClearSettings();

            var app = AppHost.Start();

            Assert.True(Settings.IsFistInstallApp);
            Assert.False(Settings.IsChangeDataLocalDB);
            Assert.IsType<LoginPage>(AppHost.Shown(app));
        }

        [Fact]
        public void ChangedLocalDataIsSetUpAgainBeforeLogin()
        {
            AppHost.ClearSettings();
            Settings.IsFistInstallApp = true;
            Settings.IsChangeDataLocalDB = true;

            var app = AppHost.Start();

            Assert.False(Settings.IsChangeDataLocalDB);
            Assert.IsType<LoginPage>(AppHost.Shown(app));
        }
    }
}
