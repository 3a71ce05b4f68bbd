/*
 * Lists printer names by reading the machine-wide printers registry key and keeping each subkey
 * whose Port value equals the string pdfcmon exactly, case included.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;

namespace taldario.PDFCreator.Setup.Helper
{
    /// <summary>
    /// PDFCreator printers are the printers on the pdfcmon port.
    /// </summary>
    public class PrinterHelper : IPrinterHelper
    {
        private const string PrintersKey = @"SYSTEM\CurrentControlSet\Control\Print\Printers";

        public List<string> GetPdfCreatorPrinters()
        {
            using (var printers = Registry.LocalMachine.OpenSubKey(PrintersKey))
            {
                // A missing printers key yields an empty list, not null.
                if (printers == null)
                    return new List<string>();

                return printers.GetSubKeyNames().Where(name =>
                {
                    // A subkey that cannot be opened, or whose Port is missing or not a string,
                    // compares as null and is dropped.
                    using (var printer = printers.OpenSubKey(name))
                        return printer?.GetValue("Port") as string == "pdfcmon";
                }).ToList();
            }
        }
    }
}
