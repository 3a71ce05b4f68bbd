/*
 * Tests SetupRunner, SetupParamsHelper and PrinterInstaller with Moq mocks standing in for Windows
 * Installer, product search, file copying and process starting. Two private fixtures build the
 * object under test. Runner wires a SetupRunner whose mocked WixSharp setup reports a chosen MSI
 * error code and completes as soon as StartInstall is called. Printers wires a PrinterInstaller
 * whose mocked process starter records each argument string and answers with a real process. The
 * tests then check the results and the exact arguments and calls that each path produces.
 */
using Moq;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using SystemInterface.IO;
using Translatable;
using Xunit;

namespace Setup.Tests
{
    public class InstallerTests
    {
        /// <summary>
        /// Starts the true or false command, which exits with 0 or 1. Callers thus get a real
        /// Process whose exit code can be waited for and read.
        /// </summary>
        private static Process Exiting(bool success) => Process.Start(new ProcessStartInfo(success ? "true" : "false") { UseShellExecute = false });

        [Fact]
        public void SetupArgs_QuoteValues_AndLeaveOutEmptyOnes()
        {
            // The license key holds a double quote and the directory a space. There is a service
            // password without a user name and a proxy without a password, which shows both the
            // quoting and which values are dropped.
            var userInput = new UserInput
            {
                LicenseKey = "a\"b", InstallDirectory = @"C:\Program Files\PDFCreator", HotFolderIsSelected = true,
                DesktopShortcutIsSelected = true, ServicePassword = "secret", UsesOfflineActivation = true,
                ProxySettings = new ProxySettings { ProxyAddress = "proxy:8080", ProxyUsername = "user" }
            };

            // Traced: the hot folder and desktop shortcut choices add three features after
            // MAINPROGRAM, and a"b becomes "a""b" by doubling the quote. The service password
            // appears nowhere, yet the missing proxy password still gives PROXYPASSWORD="".
            // UsesOfflineActivation gives DISABLE_LICENSING_SERVICE="1", and NOINSTALLCHECK and
            // Reboot come from no field of the input.
            Assert.Equal("ADDLOCAL=\"MAINPROGRAM,HOTFOLDER,DESKTOP_SHORTCUT,HOTFOLDER_DESKTOP_SHORTCUT\" LICENSEKEY=\"a\"\"b\" " +
                         "NOINSTALLCHECK=\"1\" Reboot=\"ReallySuppress\" INSTALLDIR=\"C:\\Program Files\\PDFCreator\" " +
                         "PROXYNAME=\"proxy:8080\" PROXYUSERNAME=\"user\" PROXYPASSWORD=\"\" DISABLE_LICENSING_SERVICE=\"1\"",
                new SetupParamsHelper().GetSetupArgs(userInput));
        }

        private class Runner
        {
            /// <summary>
            /// Loose mocks: members that are not set up return defaults, so AppSearch reports a
            /// null version and product code unless a test sets them.
            /// </summary>
            public readonly Mock<IWixSharpSetup> Wix = new Mock<IWixSharpSetup>();
            public readonly Mock<IAppSearchWrapper> AppSearch = new Mock<IAppSearchWrapper>();
            public readonly Mock<IPrinterInstaller> PrinterInstaller = new Mock<IPrinterInstaller>();
            public readonly Mock<ISettingsBackup> SettingsBackup = new Mock<ISettingsBackup>();
            public readonly Mock<IProcessStarter> ProcessStarter = new Mock<IProcessStarter>();
            public readonly Mock<IPdfArchitectTool> ArchitectTool = new Mock<IPdfArchitectTool>();
            public readonly SetupRunner SetupRunner;

            public Runner(int msiErrorCode, bool printerSucceeds = true)
            {
                // The package version; the SameVersion test reports this same version as already
                // installed.
                Wix.Setup(w => w.ProductVersion).Returns("5.1.0");
                Wix.Setup(w => w.MsiErrorCode).Returns(msiErrorCode);
                // SetupComplete is raised during the StartInstall call itself, so there is no
                // background work to wait for.
                Wix.Setup(w => w.StartInstall(It.IsAny<string>())).Raises(w => w.SetupComplete += null, EventArgs.Empty);
                PrinterInstaller.Setup(p => p.InstallOrUpdatePrinterIfRequired(It.IsAny<string>(), It.IsAny<IEnumerable<string>>()))
                    .ReturnsAsync(printerSucceeds);
                var edition = new Mock<IEditionProperties>();
                edition.Setup(e => e.InstallPrinter).Returns(true);
                var printerHelper = new Mock<IPrinterHelper>();
                printerHelper.Setup(p => p.GetPdfCreatorPrinters()).Returns(new List<string>());
                // A real SetupParamsHelper, UserInputHelper and TranslationFactory run among the
                // mocks, so StartInstall receives the argument string actually built from the user
                // input.
                SetupRunner = new SetupRunner(new SetupParamsHelper(), Mock.Of<IInnoSetupHelper>(), printerHelper.Object,
                    PrinterInstaller.Object, SettingsBackup.Object, ArchitectTool.Object, edition.Object,
                    new UserInputHelper(edition.Object, Mock.Of<IDefaultInstallPathProvider>()), new TranslationFactory(), AppSearch.Object, Wix.Object, ProcessStarter.Object);
            }

            /// <summary>
            /// Each test installs to dir with HotFolderIsSelected set.
            /// </summary>
            public Task<InstallResult> Run() => SetupRunner.RunInstall(new UserInput { InstallDirectory = "dir", HotFolderIsSelected = true });
        }

        [Fact]
        public async Task RunInstall_Succeeds_AndRunsThePostInstallTasks()
        {
            var runner = new Runner(0);

            var result = await runner.Run();

            Assert.Equal(SetupResult.Success, result.SetupResult);
            Assert.Equal(ExitReason.Success, result.ExitReason);
            // The printer installer is expected to get the install directory from the user input.
            runner.PrinterInstaller.Verify(p => p.InstallOrUpdatePrinterIfRequired("dir", It.IsAny<IEnumerable<string>>()));
            runner.ArchitectTool.Verify(a => a.CopyInstallerToInstallDir(It.IsAny<UserInput>()));
            runner.SettingsBackup.Verify(s => s.RestoreSettings());
            // No process may start, since AppSearch reports no installed version and the Architect
            // tool is itself a mock.
            runner.ProcessStarter.VerifyNoOtherCalls();
            // Despite HotFolderIsSelected in Run, the expected feature list is MAINPROGRAM alone,
            // followed by a space.
            runner.Wix.Verify(w => w.StartInstall(It.Is<string>(args => args.StartsWith("ADDLOCAL=\"MAINPROGRAM\" "))));
        }

        [Fact]
        public async Task RunInstall_MsiFailure_GivesGenericMsiError()
        {
            var runner = new Runner(1603);

            var result = await runner.Run();

            // A non-zero MsiErrorCode becomes GenericMsiError, with 1603 passed through as
            // ExitCode.
            Assert.Equal(ExitReason.GenericMsiError, result.ExitReason);
            Assert.Equal(1603, result.ExitCode);
            // No printer work may follow a failed MSI.
            runner.PrinterInstaller.VerifyNoOtherCalls();
        }

        [Fact]
        public async Task RunInstall_PrinterFailure_GivesSuccessWithProblems()
        {
            var runner = new Runner(0, printerSucceeds: false);

            var result = await runner.Run();

            // A failed printer step gives SuccessWithProblems rather than a failure, and settings
            // are still restored.
            Assert.Equal(SetupResult.SuccessWithProblems, result.SetupResult);
            Assert.Equal(ExitReason.PrinterError, result.ExitReason);
            runner.SettingsBackup.Verify(s => s.RestoreSettings());
        }

        [Fact]
        public async Task RunInstall_SameVersion_IsUninstalledFirst()
        {
            var runner = new Runner(0);
            // The first lookup finds 5.1.0, equal to the package version, and the second, after
            // msiexec, finds nothing. The order of the two Returns therefore matters.
            runner.AppSearch.SetupSequence(a => a.GetProductVersionFromUpgradeCode()).Returns(new Version(5, 1, 0)).Returns((Version)null);
            runner.AppSearch.Setup(a => a.GetProductCodeFromUpgradeCode()).Returns("{CODE}");
            // Only this exact msiexec command line gets a process that exits with 0; any other
            // call gets null from the loose mock.
            runner.ProcessStarter.Setup(p => p.StartWithSameElevation(It.Is<ProcessStartInfo>(i => i.FileName == "msiexec.exe" && i.Arguments == "/qn /x{CODE}")))
                .Returns(() => Exiting(true));

            var result = await runner.Run();

            Assert.Equal(ExitReason.Success, result.ExitReason);
            // IsCurrentlyInstalled is expected to be set to false once the old product is gone,
            // and the install must still run.
            runner.Wix.VerifySet(w => w.IsCurrentlyInstalled = false);
            runner.Wix.Verify(w => w.StartInstall(It.IsAny<string>()));
        }

        [Fact]
        public async Task RunInstall_UninstallThatLeavesTheVersion_FailsBeforeTheMsi()
        {
            var runner = new Runner(0);
            runner.AppSearch.Setup(a => a.GetProductVersionFromUpgradeCode()).Returns(new Version(5, 1, 0));
            // Every process exits with 1 and the lookup keeps returning 5.1.0, so the product
            // still looks installed after the uninstall attempt.
            runner.ProcessStarter.Setup(p => p.StartWithSameElevation(It.IsAny<ProcessStartInfo>())).Returns(() => Exiting(false));

            var result = await runner.Run();

            Assert.Equal(ExitReason.MsiUninstallFailed, result.ExitReason);
            // Matches the exit code of the false process.
            Assert.Equal(1, result.ExitCode);
            runner.Wix.Verify(w => w.StartInstall(It.IsAny<string>()), Times.Never);
        }

        private class Printers
        {
            /// <summary>
            /// The argument string of every started process, in start order.
            /// </summary>
            public readonly List<string> Arguments = new List<string>();
            public readonly Mock<IFile> File = new Mock<IFile>();
            public readonly PrinterInstaller Installer;

            public Printers(List<string> existingPrinters, params bool[] results)
            {
                var locations = new Mock<IRuntimeFileLocationProvider>();
                locations.Setup(l => l.PrinterHelperPath).Returns("source.exe");
                var edition = new Mock<IEditionProperties>();
                edition.Setup(e => e.InstallPrinter).Returns(true);
                var printerHelper = new Mock<IPrinterHelper>();
                printerHelper.Setup(p => p.GetPdfCreatorPrinters()).Returns(existingPrinters);
                var processStarter = new Mock<IProcessStarter>();
                processStarter.Setup(p => p.StartWithSameElevation(It.IsAny<ProcessStartInfo>())).Returns((ProcessStartInfo info) =>
                {
                    Arguments.Add(info.Arguments);
                    // The nth start exits with results[n - 1], or with 0 once results run out. For
                    // example, with results {false} the first call fails and the second succeeds.
                    return Exiting(Arguments.Count > results.Length || results[Arguments.Count - 1]);
                });
                // Copies succeed by default, because the loose IFile mock's Copy does nothing.
                Installer = new PrinterInstaller(locations.Object, edition.Object, processStarter.Object, printerHelper.Object, File.Object);
            }
        }

        [Fact]
        public async Task PrinterInstaller_InstallsPrinter_AndReAddsMissingPrintersQuoted()
        {
            var printers = new Printers(new List<string>());
            var exe = Path.Combine("my dir", "PDFCreator.exe");

            // With no existing printers, PDFCreator is installed and each requested name follows
            // as its own /AddPrinter call.
            Assert.True(await printers.Installer.InstallOrUpdatePrinterIfRequired("my dir", new[] { @"My Printer\", "a\"b" }));

            // PrinterHelperPath is copied into the install directory as PrinterHelper.exe,
            // overwriting any existing file.
            printers.File.Verify(f => f.Copy("source.exe", Path.Combine("my dir", "PrinterHelper.exe"), true));
            // A path with a space is quoted. My Printer\ becomes "My Printer\\", so the trailing
            // backslash cannot escape the closing quote, and a"b becomes "a\"b", as the usual
            // Windows command-line rules require.
            Assert.Equal(new[] { $"--installprinter PDFCreator --portapplication \"{exe}\"", "/AddPrinter \"My Printer\\\\\"", "/AddPrinter \"a\\\"b\"" },
                printers.Arguments);
        }

        [Fact]
        public async Task PrinterInstaller_UpdatesExistingPrinters_AndRepairsAfterAFailure()
        {
            // PDFCreator already exists, so the first process updates it, and that process exits
            // with 1.
            var printers = new Printers(new List<string> { "PDFCreator" }, false);

            Assert.True(await printers.Installer.InstallOrUpdatePrinterIfRequired("dir", new string[0]));

            var exe = Path.Combine("dir", "PDFCreator.exe");
            // The failed update is followed by a repair that succeeds, hence true. This path has
            // no space and stays unquoted in both calls.
            Assert.Equal(new[] { "--updateprinter --portapplication " + exe, $"--repairprinter PDFCreator --portapplication {exe}" }, printers.Arguments);
        }

        [Fact]
        public async Task PrinterInstaller_CopyFailure_GivesFalse()
        {
            var printers = new Printers(new List<string>());
            // Copy throws IOException, so false is expected with no process started.
            printers.File.Setup(f => f.Copy(It.IsAny<string>(), It.IsAny<string>(), true)).Throws<IOException>();

            Assert.False(await printers.Installer.InstallOrUpdatePrinterIfRequired("dir", new string[0]));
            Assert.Empty(printers.Arguments);
        }
    }
}
