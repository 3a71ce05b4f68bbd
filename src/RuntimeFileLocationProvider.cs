using System;
using System.IO;

namespace taldario.PDFCreator.Setup.GUI
{
    /// <summary>
    /// The package and the helper programs stand beside the setup exe.
    /// </summary>
    public class RuntimeFileLocationProvider : IRuntimeFileLocationProvider
    {
        private static readonly string SetupFolder = AppDomain.CurrentDomain.BaseDirectory;

        public string ArchitectInstallerPath => Path.Combine(SetupFolder, "ArchitectSetup.exe");
        public string PrinterHelperPath => Path.Combine(SetupFolder, "PrinterHelper.exe");
        public string MsiFilePath => Path.Combine(SetupFolder, "PDFCreator.msi");
    }
}
