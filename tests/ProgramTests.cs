/*
 * Runs the real entry point end to end and unit-tests the parts that feed it. ProgramTests
 * installs very silently into a fresh temporary folder twice and then reads the machine registry
 * for the uninstall entry and a printer, so it changes the real machine and needs rights to do so.
 * StartTests checks that CommandLineHelper turns arguments into UserInput and that UserInputHelper
 * trims selections to what an edition offers. It also checks that VerySilentInstaller turns a
 * failed logon check or an install exception into an exit reason.
 */
using Microsoft.Win32;
using taldario.PDFCreator.Setup.GUI;
using System.IO;
using Xunit;

// The tests share the machine's registry, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Setup.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void VerySilentInstall_RecordsProduct_AndRunsAgainOverTheSameVersion()
        {
            // A random folder name under the temp path, so the first run targets a new directory.
            var installDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "PDFCreator");
            var args = new[] { "/VerySilent", "/Dir=" + installDir, "/Components=DESKTOP_SHORTCUT" };

            Assert.Equal(0, Program.Main(args));
            Assert.True(File.Exists(Path.Combine(installDir, "PrinterHelper.exe")));
            // A second run with the same arguments, over the version just installed, must also end
            // with exit code 0.
            Assert.Equal(0, Program.Main(args));

            var product = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{5E6B7C1A-2F4D-4B8E-9A31-7C0D2E8F4A61}");
            // The uninstall entry must hold the chosen directory as InstallLocation, and a printer
            // key named pdfcreator in any letter case must exist.
            Assert.Equal(installDir, product.GetValue("InstallLocation"));
            Assert.Contains("pdfcreator", Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Print\Printers").GetSubKeyNames(),
                System.StringComparer.OrdinalIgnoreCase);
        }
    }
}

namespace Setup.Tests
{
    using Moq;
    using taldario.PDFCreator.Setup.GUI.Helper;
    using taldario.PDFCreator.Setup.GUI.Installer;
    using taldario.PDFCreator.Setup.GUI.Workflow;
    using System;
    using System.Threading.Tasks;

    public class StartTests
    {
        [Fact]
        public void CommandLine_FillsTheUserInput()
        {
            // Both options start selected, so the test can show that a /Components list replaces
            // the selection rather than adding to it.
            var userInput = new UserInput { DesktopShortcutIsSelected = true, HotFolderIsSelected = true };

            // Option names match in any case (/lang, /DIR, /VerySilent), surrounding quotes are
            // stripped from values, component names in any case are accepted, and the unknown
            // option is ignored without an error.
            new CommandLineHelper().Evaluate(userInput, new[]
            {
                "/lang=de", "/PDFCreatorLicenseKey=\"AB-CD\"", "/DIR=\"C:\\Program Files\\PDF\"", "/VerySilent",
                "/Components=images2pdf,PDFARCHITECT", "/ProxyName=proxy", "/ProxyUsername=user", "/ProxyPassword=pw",
                "/ServiceUsername=.\\svc", "/ServicePassword=secret", "/Unknown=1"
            });

            Assert.Equal("de", userInput.LanguageIso2LetterCode);
            Assert.Equal("AB-CD", userInput.LicenseKey);
            Assert.Equal(@"C:\Program Files\PDF", userInput.InstallDirectory);
            Assert.True(userInput.VerySilent);
            Assert.False(userInput.Silent);
            Assert.True(userInput.Images2PdfIsSelected && userInput.PdfArchitectIsSelected);
            Assert.False(userInput.HotFolderIsSelected || userInput.DesktopShortcutIsSelected);
            Assert.Equal(("proxy", "user", "pw"), (userInput.ProxySettings.ProxyAddress, userInput.ProxySettings.ProxyUsername, userInput.ProxySettings.ProxyPassword));
            Assert.Equal((".\\svc", "secret"), (userInput.ServiceUsername, userInput.ServicePassword));
        }

        [Fact]
        public void CommandLine_NoIcons_ClearsTheDesktopShortcut()
        {
            var userInput = new UserInput { DesktopShortcutIsSelected = true };
            new CommandLineHelper().Evaluate(userInput, new[] { "/NoIcons", "/Silent" });
            Assert.False(userInput.DesktopShortcutIsSelected);
            Assert.True(userInput.Silent);
        }

        [Fact]
        public void Restrictions_DeselectWhatTheEditionDoesNotOffer()
        {
            // Mock.Of with this predicate sets GetPath up to return dir, which the generated
            // default input uses as its install directory.
            var helper = new UserInputHelper(new FreeEditionProperties(), Mock.Of<IDefaultInstallPathProvider>(p => p.GetPath() == "dir"));
            var userInput = helper.GenerateDefaultUserInput();
            userInput.HotFolderIsSelected = userInput.Images2PdfIsSelected = userInput.PdfArchitectIsSelected = true;

            helper.ApplyRestrictions(userInput);

            Assert.Equal("dir", userInput.InstallDirectory);
            Assert.True(userInput.PdfArchitectIsSelected && userInput.DesktopShortcutIsSelected);
            Assert.False(userInput.HotFolderIsSelected || userInput.Images2PdfIsSelected);
        }

        [Fact]
        public async Task VerySilent_InvalidServiceLogon_StopsBeforeTheInstall()
        {
            var setupRunner = new Mock<ISetupRunner>();
            var statusProvider = new SetupStatusProvider();
            // The logon helper mock has no setups, so its members return default values; the test
            // expects that to count as a failed check, and the runner must then never be called.
            var installer = new VerySilentInstaller(setupRunner.Object, statusProvider, Mock.Of<IServiceLogonCheckHelper>());

            Assert.Equal(ExitReason.InvalidServiceLogon, await installer.Run(new UserInput { ServiceUsername = "svc", ServicePassword = "wrong" }));
            Assert.Equal(ExitReason.InvalidServiceLogon, statusProvider.Status.ExitReason);
            setupRunner.VerifyNoOtherCalls();
        }

        [Fact]
        public async Task VerySilent_ExceptionInTheInstall_GivesUnknown()
        {
            var setupRunner = new Mock<ISetupRunner>();
            setupRunner.Setup(s => s.RunInstall(It.IsAny<UserInput>())).ThrowsAsync(new InvalidOperationException());
            var installer = new VerySilentInstaller(setupRunner.Object, new SetupStatusProvider(), Mock.Of<IServiceLogonCheckHelper>());

            // An exception from RunInstall is caught inside Run and reported as ExitReason.Unknown
            // instead of reaching the caller.
            Assert.Equal(ExitReason.Unknown, await installer.Run(new UserInput()));
        }
    }
}
