/*
 * Texts shown while another installation or a running application blocks the setup.
 */
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.Translations
{
    public class CheckForRunningAppsTranslations : ITranslatable
    {
        public string MsiIsRunning { get; private set; } = "Another installation is running. The setup continues when it has finished.";
        private string AppIsRunning { get; set; } = "{0} is running. Please close it to continue the setup.";

        /// <summary>
        /// The private template is reached only here; {0} takes the name, so "Foo" gives "Foo is
        /// running. Please close it to continue the setup."
        /// </summary>
        public string FormatAppIsRunning(string appName)
        {
            return string.Format(AppIsRunning, appName);
        }
    }
}
