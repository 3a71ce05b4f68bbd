/*
 * View model side of a step: decides if it is required, runs it, and picks close behavior.
 */
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.GUI.Workflow
{
    public interface IWorkflowViewModel
    {
        bool IsStepRequired(UserInput userInput);

        Task ExecuteWorkflowStep(UserInput userInput);

        CloseButtonAction CloseButton();
    }
}
