/*
 * Contract for asynchronous printer setup: install or update printers from missing names, or add
 * one printer through a helper executable.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.GUI.Installer
{
    public interface IPrinterInstaller
    {
        Task<bool> InstallOrUpdatePrinterIfRequired(string installDir, IEnumerable<string> missingPrinters);

        Task<bool> AddPrinter(string printerHelperExe, string printerName);
    }
}
