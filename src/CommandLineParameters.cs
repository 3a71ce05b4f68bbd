/*
 * Gathers the command line switch names as string constants, so that parsing code and callers
 * share one spelling for each switch; every value equals its constant's name.
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public static class CommandLineParameters
    {
        public const string Lang = "Lang";
        public const string PDFCreatorLicenseKey = "PDFCreatorLicenseKey";
        public const string LicenseKey = "LicenseKey";
        public const string NoIcons = "NoIcons";
        public const string ProxyName = "ProxyName";
        /// <summary>
        /// ProxyPassword and ServicePassword carry credentials given on the command line.
        /// </summary>
        public const string ProxyUsername = "ProxyUsername";
        public const string ProxyPassword = "ProxyPassword";
        public const string Dir = "Dir";
        public const string Silent = "Silent";
        public const string VerySilent = "VerySilent";
        public const string Components = "Components";
        public const string ServiceUsername = "ServiceUsername";
        public const string ServicePassword = "ServicePassword";
    }
}
