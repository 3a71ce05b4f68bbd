/*
 * Contract for an extra tool: detect it, copy its installer to the install directory, install it
 * in the background, and set its parameters.
 */
using taldario.PDFCreator.Setup.GUI.ViewModels;
using taldario.PDFCreator.Setup.GUI.Workflow;

namespace taldario.PDFCreator.Setup.GUI
{
    public interface IPdfArchitectTool
    {
        bool IsInstalled();

        void CopyAndInstallInBackground(UserInput userInput);

        string CopyInstallerToInstallDir(UserInput userInput);

        void SetCmpValues(PdfArchitectParameters parameters);
    }
}
