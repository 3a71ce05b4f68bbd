/*
 * Plain data holders for the install choices: UserInput gathers every option, and ProxySettings
 * groups the three proxy values. PdfArchitectSecondChance lists the three values that
 * PdfArchitectSecondChanceSelection can hold. No member checks or derives anything, so any rule on
 * these values lies with the code that fills or reads them.
 */
namespace taldario.PDFCreator.Setup.GUI.Workflow
{
    /// <summary>
    /// Everything the user chose, from the defaults, the command line and the setup screens.
    /// </summary>
    public class UserInput
    {
        public string InstallDirectory { get; set; }
        public string LanguageIso2LetterCode { get; set; }
        public string LicenseKey { get; set; }
        public bool UsesOfflineActivation { get; set; }
        public bool DesktopShortcutIsSelected { get; set; }
        public bool HotFolderIsSelected { get; set; }
        public bool Images2PdfIsSelected { get; set; }
        public bool PdfArchitectIsSelected { get; set; }
        public PdfArchitectSecondChance PdfArchitectSecondChanceSelection { get; set; }
        public string ServiceUsername { get; set; }
        public string ServicePassword { get; set; }
        /// <summary>
        /// Starts as an empty instance, so its proxy fields can be read or set without creating one
        /// first. Assigning null replaces it.
        /// </summary>
        public ProxySettings ProxySettings { get; set; } = new ProxySettings();
        public bool Silent { get; set; }
        public bool VerySilent { get; set; }
    }

    public class ProxySettings
    {
        public string ProxyAddress { get; set; }
        public string ProxyUsername { get; set; }
        public string ProxyPassword { get; set; }
    }

    public enum PdfArchitectSecondChance
    {
        /// <summary>
        /// Zero, so a UserInput whose selection was never set reads as NotShown.
        /// </summary>
        NotShown = 0,
        Accepted = 1,
        DeclinedAccepted = 2
    }
}
