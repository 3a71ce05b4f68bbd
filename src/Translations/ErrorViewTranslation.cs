/*
 * Texts of the error view. The error-code template stays private, and FormatErrorDuringSetup
 * inserts the code, so 42 gives "An error occurred during the setup (error code 42)."
 */
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.Translations
{
    public class ErrorViewTranslation : ITranslatable
    {
        public string SetupFailed { get; private set; } = "The setup could not be completed.";
        public string FailedToUninstallCurrentVersion { get; private set; } = "The installed version of PDFCreator could not be uninstalled.";
        private string ErrorDuringSetup { get; set; } = "An error occurred during the setup (error code {0}).";
        public string OpenSetupLog { get; private set; } = "Open setup log";

        public string FormatErrorDuringSetup(int errorCode)
        {
            return string.Format(ErrorDuringSetup, errorCode);
        }
    }
}
