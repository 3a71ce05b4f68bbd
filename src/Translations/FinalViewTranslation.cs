/*
 * Texts of the final view after a successful install, with labels for starting the application,
 * the user guide and priority support.
 */
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.Translations
{
    public class FinalViewTranslation : ITranslatable
    {
        public string InstallationCompleted { get; private set; } = "PDFCreator has been installed successfully.";
        public string StartPDFCreator { get; private set; } = "Start PDFCreator";
        public string UserGuide { get; private set; } = "User guide";
        public string PrioritySupport { get; private set; } = "Priority support";
    }
}
