/*
 * Installs, updates or repairs the PDFCreator printers by running PrinterHelper.exe as a separate
 * process with command-line switches. InstallOrUpdatePrinterIfRequired is the main entry point. It
 * copies PrinterHelper.exe into the install directory when the edition installs a printer, then
 * updates existing PDFCreator printers or installs a new one. If that run fails, it tries a repair
 * run, and afterwards it re-adds the printers it was told are missing. Every run goes through
 * RunPrinterHelper, which quotes arguments with EscapeArgument, waits on a worker thread and
 * treats only exit code 0 as success.
 */
using NLog;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using SystemInterface.IO;

namespace taldario.PDFCreator.Setup.GUI.Installer
{
    public class PrinterInstaller : IPrinterInstaller
    {
        private readonly IRuntimeFileLocationProvider _runtimeFileLocationProvider;
        private readonly IEditionProperties _editionProperties;
        private readonly IProcessStarter _processStarter;
        private readonly IPrinterHelper _printerHelper;
        private readonly IFile _file;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public PrinterInstaller(IRuntimeFileLocationProvider runtimeFileLocationProvider, IEditionProperties editionProperties,
            IProcessStarter processStarter, IPrinterHelper printerHelper, IFile file)
        {
            _runtimeFileLocationProvider = runtimeFileLocationProvider;
            _editionProperties = editionProperties;
            _processStarter = processStarter;
            _printerHelper = printerHelper;
            _file = file;
        }

        /// <summary>
        /// Follows the Windows command-line quoting rules, and only arguments containing a space or
        /// a double quote are changed. Backslashes in front of a quote are doubled and the quote is
        /// escaped, so a "b" becomes "a \"b\"". Trailing backslashes are doubled so they do not
        /// escape the closing quote, so C:\My Dir\ becomes "C:\My Dir\\".
        /// </summary>
        internal static string EscapeArgument(string arg)
        {
            if (arg.Contains(" ") || arg.Contains("\""))
            {
                var escaped = Regex.Replace(arg, @"(\\*)""", @"$1$1\""");
                escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
                return "\"" + escaped + "\"";
            }

            return arg;
        }

        /// <summary>
        /// WaitForExit blocks, so it runs inside Task.Run to keep the caller's thread free while
        /// the helper process works.
        /// </summary>
        private async Task<bool> RunPrinterHelper(string printerHelperExe, string[] args)
        {
            return await Task.Run(() =>
             {
                 var printerHelperStartInfo = new ProcessStartInfo(printerHelperExe)
                 {
                     Arguments = string.Join(" ", args.Select(EscapeArgument)),
                     WindowStyle = ProcessWindowStyle.Hidden,
                 };
                 _logger.Info("Running PrinterHelper with arguments: {0}", printerHelperStartInfo.Arguments);

                 using (var process = _processStarter.StartWithSameElevation(printerHelperStartInfo))
                 {
                     process.WaitForExit();

                     _logger.Info("PrinterHelper returned with exit code {0}", process.ExitCode);
                     return process.ExitCode == 0;
                 }
             });
        }

        /// <summary>
        /// Adds a single named printer. It runs the same switch that
        /// InstallOrUpdatePrinterIfRequired uses for missing printers.
        /// </summary>
        public async Task<bool> AddPrinter(string printerHelperExe, string printerName)
        {
            _logger.Info("Adding printer {0}", printerName);
            return await RunPrinterHelper(printerHelperExe, new[]
            {
                "/AddPrinter", printerName
            });
        }

        private async Task<bool> RunUpdatePrinter(string printerHelperExe, string pdfCreatorExe)
        {
            _logger.Info("Updating printer");
            var args = new[]
            {
                "--updateprinter",
                "--portapplication", pdfCreatorExe
            };

            return await RunPrinterHelper(printerHelperExe, args);
        }

        private async Task<bool> RunInstallPrinter(string printerHelperExe, string pdfCreatorExe, string printerName)
        {
            _logger.Info("Installing printer {0}", printerName);
            var args = new[]
            {
                "--installprinter", printerName,
                "--portapplication", pdfCreatorExe
            };

            return await RunPrinterHelper(printerHelperExe, args);
        }

        private async Task<bool> RunRepairPrinter(string printerHelperExe, string pdfCreatorExe, string printerName)
        {
            _logger.Info("Repairing printer {0}", printerName);
            var args = new[]
            {
                "--repairprinter", printerName,
                "--portapplication", pdfCreatorExe
            };

            return await RunPrinterHelper(printerHelperExe, args);
        }

        public async Task<bool> InstallOrUpdatePrinterIfRequired(string installDir, IEnumerable<string> missingPrinters)
        {
            var missingPrinterList = missingPrinters.ToList();
            // There is nothing to do when the edition installs no printer and no printer was lost.
            // This case counts as success.
            if (!_editionProperties.InstallPrinter && !missingPrinterList.Any())
                return true;

            try
            {
                var printerHelperSource = _runtimeFileLocationProvider.PrinterHelperPath;
                var printerHelperTarget = PathSafe.Combine(installDir, "PrinterHelper.exe");

                try
                {
                    _logger.Info("Copying PrinterHelper.exe to: {0}", printerHelperTarget);
                    // The copy only happens for editions that install a printer and always
                    // overwrites the target. When only missing printers trigger this method, a
                    // PrinterHelper.exe already present in the install directory is used.
                    if (_editionProperties.InstallPrinter)
                        _file.Copy(printerHelperSource, printerHelperTarget, true);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Error while copying PrinterHelper.exe");
                    return false;
                }

                var pdfcreatorExe = PathSafe.Combine(installDir, "PDFCreator.exe");
                var printerName = "PDFCreator";

                bool retVal;
                // If any PDFCreator printer exists, the existing printers are updated. Otherwise a
                // single printer named "PDFCreator" is installed.
                if (_printerHelper.GetPdfCreatorPrinters().Any())
                {
                    _logger.Warn("Updating printers");
                    retVal = await RunUpdatePrinter(printerHelperTarget, pdfcreatorExe);
                }
                else
                {
                    _logger.Warn("Installing printers");
                    retVal = await RunInstallPrinter(printerHelperTarget, pdfcreatorExe, printerName);
                }

                // The repair run's exit code is not checked, and the missing-printer pass below
                // runs in either case.
                if (!retVal)
                {
                    _logger.Warn("Installing printers failed, trying to repair the printers");
                    await RunRepairPrinter(printerHelperTarget, pdfcreatorExe, printerName);
                }

                if (missingPrinterList.Any())
                {
                    _logger.Warn("Add missing printers");
                    // Each missing printer gets its own helper run, and these exit codes are not
                    // checked either.
                    foreach (var printer in missingPrinterList)
                    {
                        await RunPrinterHelper(printerHelperTarget, new[] { "/AddPrinter", printer });
                    }
                }

                // Once the copy has succeeded, failed helper runs do not change the result. Only
                // an exception turns it into false.
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
