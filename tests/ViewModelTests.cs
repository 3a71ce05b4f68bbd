/*
 * Drives setup wizard view models through IsStepRequired and ExecuteWorkflowStep with mocked
 * services. Several steps return a task that stays pending until a command on the view model runs,
 * so those tests start the step, execute the command and then await the task. A real
 * TranslationUpdater supplies the default-language texts that are compared. The shared
 * SetupStatusProvider lets a test set or read the install result, and because xUnit creates a new
 * instance per test, that status never carries over.
 */
using Moq;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.Commands;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.Manager;
using taldario.PDFCreator.Setup.GUI.ViewModels;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Helper.Translations;
using taldario.PDFCreator.Setup.Shared.Helper;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Translatable;
using Xunit;

namespace Setup.Tests
{
    public class ViewModelTests
    {
        private readonly ITranslationUpdater _translationUpdater = new TranslationUpdater(new TranslationFactory());
        private readonly SetupStatusProvider _statusProvider = new SetupStatusProvider();

        [Fact]
        public async Task CheckForRunningApps_WaitsUntilNoBlockingAppRuns()
        {
            var mutexHelper = new Mock<IMutexHelper>();
            // The hot folder mutex answers true, true, then false, and every wait finishes at
            // once. With these answers the test expects exactly one wait and one query of the
            // other mutex, whose unconfigured Exists returns false.
            mutexHelper.SetupSequence(m => m.Exists(CheckForRunningAppsViewModel.HotFolderMutexName)).Returns(true).Returns(true).Returns(false);
            mutexHelper.Setup(m => m.WaitForMutex(It.IsAny<string>())).Returns(Task.CompletedTask);
            var viewModel = new CheckForRunningAppsViewModel(_translationUpdater, mutexHelper.Object);

            Assert.True(viewModel.IsStepRequired(new UserInput()));
            await viewModel.ExecuteWorkflowStep(new UserInput());

            Assert.Equal("HotFolder is running. Please close it to continue the setup.", viewModel.WarningMessage);
            mutexHelper.Verify(m => m.WaitForMutex(CheckForRunningAppsViewModel.HotFolderMutexName), Times.Once);
            mutexHelper.Verify(m => m.Exists(CheckForRunningAppsViewModel.Images2PdfMutexName), Times.Once);
        }

        [Theory]
        [InlineData(true, PdfArchitectSecondChance.Accepted)]
        [InlineData(false, PdfArchitectSecondChance.DeclinedAccepted)]
        public async Task ArchitectSecondChance_RecordsTheChoice(bool accept, PdfArchitectSecondChance expected)
        {
            var viewModel = new ArchitectSecondChanceViewModel(_translationUpdater, Mock.Of<IPdfArchitectTool>());
            var userInput = new UserInput();
            Assert.True(viewModel.IsStepRequired(userInput));

            // The step stays pending until one of the two commands runs, which sets both the
            // selection and the recorded choice.
            var step = viewModel.ExecuteWorkflowStep(userInput);
            var command = accept ? viewModel.ContinueWithArchitectCommand : viewModel.ContinueWithoutArchitectCommand;
            command.Execute(null);
            command.Execute(null); // a double-click
            await step;

            Assert.Equal(accept, userInput.PdfArchitectIsSelected);
            Assert.Equal(expected, userInput.PdfArchitectSecondChanceSelection);
        }

        [Fact]
        public void ArchitectSecondChance_IsSkippedWhenArchitectIsInstalled()
        {
            var architectTool = new Mock<IPdfArchitectTool>();
            architectTool.Setup(a => a.IsInstalled()).Returns(true);

            // An installed architect tool makes the step unnecessary, while the default mock used
            // above reports false and so requires it.
            Assert.False(new ArchitectSecondChanceViewModel(_translationUpdater, architectTool.Object).IsStepRequired(new UserInput()));
        }

        private FinalViewModel CreateFinalViewModel(Mock<IUrlOpenCommand> urlOpenCommand, Mock<IProcessStarter> processStarter)
        {
            var edition = new Mock<IEditionProperties>();
            edition.Setup(e => e.PrioritySupportKey).Returns("pro");
            return new FinalViewModel(_translationUpdater, urlOpenCommand.Object, new PDFCreatorVersionHelper(), edition.Object,
                _statusProvider, processStarter.Object);
        }

        [Fact]
        public void Final_OpensPrioritySupportWithVersionAndKey_AndTheUserGuideOfTheLanguage()
        {
            var urlOpenCommand = new Mock<IUrlOpenCommand>();
            var processStarter = new Mock<IProcessStarter>();
            var viewModel = CreateFinalViewModel(urlOpenCommand, processStarter);
            // The step task is left pending; the commands only need the license key, install
            // directory and language it stores.
            viewModel.ExecuteWorkflowStep(new UserInput { LicenseKey = "KEY", InstallDirectory = "dir", LanguageIso2LetterCode = "DE" });

            Assert.True(viewModel.PrioritySupportCommand.CanExecute(null));
            viewModel.PrioritySupportCommand.Execute(null);
            viewModel.OpenUserGuideCommand.Execute(null);

            // The support address combines the edition's PrioritySupportKey, the version text of
            // PDFCreatorVersionHelper and the license key. The user guide is a help file in the
            // install directory, chosen by language even from the upper-case code DE.
            urlOpenCommand.Verify(u => u.Execute("https://support.example/priority-support?edition=pro&version=5.1.0_Build_45&license_key=KEY"));
            processStarter.Verify(p => p.StartUnelevated(Path.Combine("dir", "PDFCreator_german.chm")));
        }

        [Fact]
        public async Task Final_IsShownOnlyAfterASuccessfulInstall_AndEndsWhenPDFCreatorIsStarted()
        {
            var processStarter = new Mock<IProcessStarter>();
            var viewModel = CreateFinalViewModel(new Mock<IUrlOpenCommand>(), processStarter);
            // With the default status the final page is skipped, and a result of
            // SuccessWithProblems is enough to show it.
            Assert.False(viewModel.IsStepRequired(new UserInput()));
            _statusProvider.Status.SetupResult = SetupResult.SuccessWithProblems;
            Assert.True(viewModel.IsStepRequired(new UserInput()));

            var step = viewModel.ExecuteWorkflowStep(new UserInput { InstallDirectory = "dir" });
            // Starting the application ends the pending step and launches the executable from the
            // install directory without elevation.
            viewModel.StartPDFCreatorCommand.Execute(null);
            await step;

            processStarter.Verify(p => p.StartUnelevated(Path.Combine("dir", "PDFCreator.exe")));
        }

        [Fact]
        public async Task Progress_ShowsProgress_AndStoresTheResultInTheStatus()
        {
            var setupRunner = new Mock<ISetupRunner>();
            var viewModel = new ProgressViewModel(_translationUpdater, setupRunner.Object, _statusProvider);
            setupRunner.Setup(s => s.RunInstall(It.IsAny<UserInput>()))
                .ReturnsAsync(new InstallResult(1603, ExitReason.GenericMsiError, SetupResult.Failed))
                .Raises(s => s.ProgressPercentageChanged += null, new ProgressEventArgs(30, 120));

            await viewModel.ExecuteWorkflowStep(new UserInput());

            Assert.Equal(25, viewModel.ProgressPercentage);
            // The exit reason, setup result and MSI exit code of the returned InstallResult are
            // copied into the shared status.
            Assert.Equal(ExitReason.GenericMsiError, _statusProvider.Status.ExitReason);
            Assert.Equal(SetupResult.Failed, _statusProvider.Status.SetupResult);
            Assert.Equal(1603, _statusProvider.Status.MsiExitCode);
        }

        [Fact]
        public async Task Start_ContinuesOnlyWithALicenseKey_AndChecksForAnUpdateOnce()
        {
            var updateManager = new Mock<IUpdateManager>();
            var viewModel = new StartViewModel(_translationUpdater, updateManager.Object);
            var userInput = new UserInput();
            var step = viewModel.ExecuteWorkflowStep(userInput);

            // Continue stays disabled until a license key is entered, and executing it copies the
            // key into the user input and completes the step.
            Assert.False(viewModel.ContinueCommand.CanExecute(null));
            viewModel.LicenseKey = "KEY";
            Assert.True(viewModel.ContinueCommand.CanExecute(null));
            viewModel.ContinueCommand.Execute(null);
            await step;
            // Loading the view twice must still trigger only one update check.
            viewModel.StartView_OnLoaded();
            viewModel.StartView_OnLoaded();

            Assert.Equal("KEY", userInput.LicenseKey);
            updateManager.Verify(u => u.CheckAndMaybeInstallUpdate(It.IsAny<CancellationToken>()), Times.Once);
        }
    }
}
