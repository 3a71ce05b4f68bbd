/*
 * Exercises three setup launch conditions through CheckCondition(isInteractive), each built over
 * mocked collaborators. The helpers build a condition from the given inputs and return its exit
 * reason. A test then reads the shared status provider and checks the interaction invoker to see
 * what the condition recorded and whether the user was asked. xUnit creates a new instance per
 * test, so both fields are fresh for each test but shared by repeated helper calls inside one
 * test.
 */
using Moq;
using taldario.Obsidian;
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.Commands;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.GUI.LaunchConditions;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using Translatable;
using Xunit;

namespace Setup.Tests
{
    public class LaunchConditionTests
    {
        private readonly SetupStatusProvider _statusProvider = new SetupStatusProvider();
        private readonly Mock<IInteractionInvoker> _interactionInvoker = new Mock<IInteractionInvoker>();

        private ExitReason CheckTerminalServer(bool isTerminalServer, bool isInteractive, MessageResponse response, Mock<IUrlOpenCommand> urlOpenCommand)
        {
            var detection = new Mock<ITerminalServerDetection>();
            detection.Setup(d => d.IsTerminalServer()).Returns(isTerminalServer);
            // Every Invoke call writes the canned answer into the interaction before returning, so
            // the condition reads it as the user's reply; the cast means an interaction other than
            // a MessageInteraction would throw here.
            _interactionInvoker.Setup(i => i.Invoke(It.IsAny<IInteraction>())).Callback<IInteraction>(i => ((MessageInteraction)i).Response = response);
            return new DoNotInstallOnTerminalServerLaunchCondition(new TranslationFactory(), detection.Object, urlOpenCommand.Object,
                _statusProvider, _interactionInvoker.Object).CheckCondition(isInteractive);
        }

        [Fact]
        public void TerminalServer_IsRefused_AndOffersTheInfoPageWhenInteractive()
        {
            var urlOpenCommand = new Mock<IUrlOpenCommand>();

            Assert.Equal(ExitReason.Success, CheckTerminalServer(false, true, MessageResponse.Yes, urlOpenCommand));
            urlOpenCommand.VerifyNoOtherCalls();

            // On a terminal server with an interactive user answering Yes, the condition refuses,
            // opens an address containing terminal-server and records the refusal as the status
            // exit reason.
            Assert.Equal(ExitReason.TerminalServerEditionIsRequired, CheckTerminalServer(true, true, MessageResponse.Yes, urlOpenCommand));
            urlOpenCommand.Verify(u => u.Execute(It.Is<string>(url => url.Contains("terminal-server"))));
            Assert.Equal(ExitReason.TerminalServerEditionIsRequired, _statusProvider.Status.ExitReason);
        }

        [Fact]
        public void TerminalServer_WhenSilent_AsksNothing()
        {
            Assert.Equal(ExitReason.TerminalServerEditionIsRequired, CheckTerminalServer(true, false, MessageResponse.Yes, new Mock<IUrlOpenCommand>()));
            // Without an interactive user the refusal stands, but no question may be shown.
            _interactionInvoker.Verify(i => i.Invoke(It.IsAny<IInteraction>()), Times.Never);
        }

        private ExitReason CheckUpdate(string installedVersion, bool innoSetupInstalled = false, bool isInteractive = true)
        {
            var versionHelper = new Mock<IPDFCreatorVersionHelper>();
            // The running setup reports 5.1.0, so installed versions below, equal to and above it
            // take different branches.
            versionHelper.Setup(v => v.GetApplicationVersion()).Returns(new Version(5, 1, 0));
            var innoSetupHelper = new Mock<IInnoSetupHelper>();
            innoSetupHelper.Setup(i => i.IsPdfcreatorInnoSetupInstalled()).Returns(innoSetupInstalled);
            var appSearch = new Mock<IAppSearchWrapper>();
            appSearch.Setup(a => a.GetProductVersionFromUpgradeCode()).Returns(installedVersion == null ? null : new Version(installedVersion));
            return new CheckUpdateOrExitLaunchCondition(new TranslationFactory(), versionHelper.Object, _statusProvider,
                innoSetupHelper.Object, _interactionInvoker.Object, appSearch.Object).CheckCondition(isInteractive);
        }

        /// <summary>
        /// The rows trace the decision. Nothing found by the upgrade code but an install reported
        /// by IInnoSetupHelper gives an update, and nothing found at all gives a fresh install. An
        /// installed 5.0.9 against 5.1.0 is an update, while an equal 5.1.0 is not. None of these
        /// cases may show a message.
        /// </summary>
        [Theory]
        [InlineData(null, true, true)]
        [InlineData(null, false, false)]
        [InlineData("5.0.9", false, true)]
        [InlineData("5.1.0", false, false)]
        public void CheckUpdate_DecidesWhetherThisIsAnUpdate(string installedVersion, bool innoSetupInstalled, bool isUpdate)
        {
            Assert.Equal(ExitReason.Success, CheckUpdate(installedVersion, innoSetupInstalled));
            Assert.Equal(isUpdate, _statusProvider.Status.IsUpdate);
            _interactionInvoker.VerifyNoOtherCalls();
        }

        [Fact]
        public void CheckUpdate_HigherVersionInstalled_Exits_AndTellsOnlyInteractiveUsers()
        {
            // An installed 5.2.0 is above 5.1.0, so setup exits; the silent run must show nothing,
            // and the interactive run must show an error message.
            Assert.Equal(ExitReason.HigherVersionInstalled, CheckUpdate("5.2.0", isInteractive: false));
            _interactionInvoker.VerifyNoOtherCalls();

            Assert.Equal(ExitReason.HigherVersionInstalled, CheckUpdate("5.2.0"));
            _interactionInvoker.Verify(i => i.Invoke(It.Is<MessageInteraction>(m => m.Icon == MessageIcon.Error)));
            Assert.Equal(ExitReason.HigherVersionInstalled, _statusProvider.Status.ExitReason);
        }

        [Fact]
        public void PreLoadBanners_StartsTheProgressBannerDownload()
        {
            var bannerManager = new Mock<IBannerManager>();
            var requested = new System.Threading.ManualResetEventSlim();
            bannerManager.Setup(b => b.GetBanner(BannerSlots.ProgressSlot)).Callback(() => requested.Set()).ReturnsAsync((IBanner)null);

            Assert.Equal(ExitReason.Success, new PreLoadBannersLaunchCondition(bannerManager.Object).CheckCondition(true));
            // The banner request may happen on another thread after CheckCondition has returned,
            // so the test waits up to five seconds for the callback instead of checking at once.
            Assert.True(requested.Wait(5000));
        }
    }
}
