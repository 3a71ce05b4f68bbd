/*
 * Fixed settings of the free edition: it offers PDF Architect but neither hot folder nor
 * images-to-PDF, hides the proxy settings, installs the printer and allows silent setup in a
 * domain. MainWindowLauncher chooses the free workflow by testing for this exact type.
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public class FreeEditionProperties : IEditionProperties
    {
        public string EditionName => "PDFCreator";
        public int InstallCheckProductID => 1;
        public string PrioritySupportKey => "";
        public bool OfferPdfArchitect => true;
        public bool OfferHotFolder => false;
        public bool OfferImages2Pdf => false;
        public bool ShowProxyConfig => false;
        public string UpdateInfoUrl => "https://update.vendor.example/pdfcreator/setup/update.ini";
        public string UpdateInfoUrlSectionname => "PDFCreator";
        public bool InstallPrinter => true;
        public bool AllowSilentInDomain => true;
    }
}
