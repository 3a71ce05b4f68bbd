/*
 * Tests helpers that read or write the machine's registry, plus two helpers checked through mocks.
 * The registry tests write directly to HKEY_LOCAL_MACHINE and HKEY_CURRENT_USER. They therefore
 * need write rights there and a machine without the entries they assert to be absent. The
 * Architect test drives PdfArchitectTool through mocked file and process interfaces. The wrapper
 * test checks that GenericSetupWrapper throws before InitSetup without creating GenericSetup.
 */
using Microsoft.Win32;
using Moq;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.ViewModels;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Shared;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using System.IO;
using SystemInterface.IO;
using WixSharp.UI;
using Xunit;

namespace Setup.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// The key paths end in a backslash, so a subkey name can be appended directly.
        /// </summary>
        private const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string Printers = @"SYSTEM\CurrentControlSet\Control\Print\Printers\";
        private const string Control = @"SYSTEM\CurrentControlSet\Control\";

        private static void SetValue(string key, string name, object value)
        {
            using (var registryKey = Registry.LocalMachine.CreateSubKey(key))
                registryKey.SetValue(name, value);
        }

        [Fact]
        public void RegistryHelpers_FindInnoSetup_PdfCreatorPrinters_Architect_AndTerminalServers()
        {
            // Two Uninstall entries, two printers with different ports and the two values the
            // terminal-server check reads; SetValue below indexes this array by position.
            var keys = new[] { Uninstall + "PDFCreator_is1", Uninstall + "ArchitectTest", Printers + "PdfTest", Printers + "OtherTest",
                Control + "ProductOptions", Control + "Terminal Server" };
            try
            {
                // Checked before any key is written, so a PDFCreator_is1 entry already on the
                // machine fails the test here.
                Assert.False(new InnoSetupHelper().IsPdfcreatorInnoSetupInstalled());
                SetValue(keys[0], "DisplayName", "PDFCreator");
                SetValue(keys[1], "DisplayName", "PDF Architect 9");
                SetValue(keys[2], "Port", "pdfcmon");
                SetValue(keys[3], "Port", "LPT1:");
                SetValue(keys[4], "ProductType", "ServerNT");
                SetValue(keys[5], "TSAppCompat", 1);

                Assert.True(new InnoSetupHelper().IsPdfcreatorInnoSetupInstalled());
                // Built with null for all three dependencies; only IsInstalled is called, after an
                // Uninstall entry named PDF Architect 9 exists.
                Assert.True(new PdfArchitectTool(null, null, null).IsInstalled());
                var printers = new PrinterHelper().GetPdfCreatorPrinters();
                // Names are compared ignoring case: the printer on the pdfcmon port must be listed
                // and the one on LPT1: must not.
                Assert.Contains("pdftest", printers, StringComparer.OrdinalIgnoreCase);
                Assert.DoesNotContain("othertest", printers, StringComparer.OrdinalIgnoreCase);
                // ServerNT with TSAppCompat set to 1 must count as a terminal server. Changing
                // only ProductType to WinNT must turn the answer to false.
                Assert.True(new TerminalServerDetection().IsTerminalServer());
                SetValue(keys[4], "ProductType", "WinNT");
                Assert.False(new TerminalServerDetection().IsTerminalServer());
            }
            finally
            {
                // The false argument makes deleting a key that was never written, for example
                // after an early failed assertion, a no-op instead of an exception.
                foreach (var key in keys)
                    Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void SettingsBackup_RestoresTheStoredTree()
        {
            // One string and one DWord value under a nested key, so the restore must rebuild
            // subkeys and keep the value kind.
            using (var key = Registry.CurrentUser.CreateSubKey(ProjectConstants.RegistrySettingsPath + @"\Profiles\0"))
            {
                key.SetValue("Name", "Default");
                key.SetValue("Count", 3, RegistryValueKind.DWord);
            }
            var backup = new SettingsBackup();

            backup.StoreSettings();
            // The whole settings tree is removed between store and restore, so the values read
            // below can only come from the backup.
            Registry.CurrentUser.DeleteSubKeyTree(ProjectConstants.RegistrySettingsPath);
            backup.RestoreSettings();

            using (var key = Registry.CurrentUser.OpenSubKey(ProjectConstants.RegistrySettingsPath + @"\Profiles\0"))
            {
                Assert.Equal("Default", key.GetValue("Name"));
                // GetValue returns a boxed int for a DWord, so a value restored as the string "3"
                // would fail this equality.
                Assert.Equal(3, key.GetValue("Count"));
            }
            Registry.CurrentUser.DeleteSubKeyTree(ProjectConstants.RegistrySettingsPath);
        }

        [Fact]
        public void PdfArchitectTool_CopiesAndStartsTheInstallerWithTheCmpValues_OnlyWhenTheCopyWorked()
        {
            // Only ArchitectInstallerPath is set; its file name is what the test expects to find
            // in the install directory.
            var locations = Mock.Of<IRuntimeFileLocationProvider>(l => l.ArchitectInstallerPath == Path.Combine("setup", "ArchitectSetup.exe"));
            var file = new Mock<IFile>();
            var processStarter = new Mock<IProcessStarter>();
            var tool = new PdfArchitectTool(locations, processStarter.Object, file.Object);
            tool.SetCmpValues(new PdfArchitectParameters { Arguments = "/cmp=setup" });

            // First run: the loose IFile mock's Copy does nothing and succeeds, so this run should
            // start the installer.
            tool.CopyAndInstallInBackground(new UserInput { InstallDirectory = "dir" });
            // From here every overwriting copy throws IOException. CopyInstallerToInstallDir must
            // then give null, and the second background run must start nothing.
            file.Setup(f => f.Copy(It.IsAny<string>(), It.IsAny<string>(), true)).Throws<IOException>();
            Assert.Null(tool.CopyInstallerToInstallDir(new UserInput { InstallDirectory = "dir" }));
            tool.CopyAndInstallInBackground(new UserInput { InstallDirectory = "dir" });

            var installer = Path.Combine("dir", "ArchitectSetup.exe");
            // Times.Once shows that only the first run started a process. The expected arguments
            // are the fixed /VERYSILENT /NORESTART switches followed by the Arguments given to
            // SetCmpValues.
            processStarter.Verify(p => p.StartWithSameElevation(installer, "/VERYSILENT /NORESTART /cmp=setup"), Times.Once);
        }

        [Fact]
        public void GenericSetupWrapper_RefusesAccessBeforeInitSetup()
        {
            // The factory throws with a message that lacks InitSetup. If the wrapper forced the
            // Lazy, the message assertion below would fail, so passing shows that it throws before
            // creating GenericSetup.
            var wrapper = new GenericSetupWrapper(new Lazy<GenericSetup>(() => throw new InvalidOperationException("created")));

            var exception = Assert.Throws<InvalidOperationException>(() => wrapper.ProductVersion);
            Assert.Contains("InitSetup", exception.Message);
        }
    }
}
