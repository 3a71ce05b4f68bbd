/*
 * Fixed settings of the professional edition. Program chooses these when the configured Edition is
 * exactly "Professional".
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public class ProfessionalEditionProperties : IEditionProperties
    {
        public string EditionName => "PDFCreator Professional";
        public int InstallCheckProductID => 2;
        public string PrioritySupportKey => "pdfcreator_professional";
        /// <summary>
        /// With false here, ApplyRestrictions clears any add-on selection, whatever made it.
        /// </summary>
        public bool OfferPdfArchitect => false;
        public bool OfferHotFolder => true;
        public bool OfferImages2Pdf => true;
        public bool ShowProxyConfig => true;
        /// <summary>
        /// UpdateManager downloads this text and reads the section named on the next line.
        /// </summary>
        public string UpdateInfoUrl => "https://update.vendor.example/pdfcreator/setup/update.ini";
        public string UpdateInfoUrlSectionname => "PDFCreatorProfessional";
        public bool InstallPrinter => true;
        public bool AllowSilentInDomain => true;
    }
}
