/*
 * Contract for preparing install check data and running the check against a UserInput.
 */
using taldario.PDFCreator.Setup.GUI.Workflow;

namespace taldario.PDFCreator.Setup.GUI
{
    public interface IInstallCheckRunner
    {
        void Run(UserInput userInput);

        void InitializeInstallCheckData();
    }
}
