using Microsoft.Win32;

namespace taldario.PDFCreator.Setup.Shared.Helper
{
    /// <summary>
    /// Finds an installation made by the former Inno Setup based setup through its uninstall entry.
    /// </summary>
    public class InnoSetupHelper : IInnoSetupHelper
    {
        private const string InnoSetupUninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\PDFCreator_is1";

        public bool IsPdfcreatorInnoSetupInstalled()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(InnoSetupUninstallKey))
                return key != null;
        }
    }
}
