/*
 * Texts used when a launch condition stops the setup. They cover a newer installed version, and a
 * terminal-server machine that needs another edition, with an offer to learn more.
 */
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.Translations
{
    public class LaunchConditionTranslation : ITranslatable
    {
        public string HigherVersionInstalled { get; private set; } = "A newer version of PDFCreator is already installed. The setup will exit now.";
        public string TerminalServerIsRequired { get; private set; } = "This computer runs the Remote Desktop Services. PDFCreator Terminal Server is required for such computers.";
        public string LikeToLearnMoreAboutPDFCreatorTs { get; private set; } = "Would you like to learn more about PDFCreator Terminal Server?";
    }
}
