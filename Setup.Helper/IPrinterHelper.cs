/*
 * Declares the query for the names of installed PDFCreator printers.
 */
using System.Collections.Generic;

namespace taldario.PDFCreator.Setup.Helper
{
    public interface IPrinterHelper
    {
        List<string> GetPdfCreatorPrinters();
    }
}
