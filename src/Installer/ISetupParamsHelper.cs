using taldario.PDFCreator.Setup.GUI.Workflow;

namespace taldario.PDFCreator.Setup.GUI.Installer
{
    /// <summary>
    /// The result is one string, the same type IWixSharpSetup.StartInstall takes for its MSI
    /// parameters.
    /// </summary>
    public interface ISetupParamsHelper
    {
        /// <summary>
        /// Formats the MSI parameters using the userInput parameters
        /// </summary>
        string GetSetupArgs(UserInput userInput);
    }
}
