/*
 * Contract for one setup workflow step: its id, view model, WPF content, whether it applies to a
 * UserInput, close button handling, and how it runs.
 */
using System.Threading.Tasks;
using System.Windows.Controls;

namespace taldario.PDFCreator.Setup.GUI.Workflow
{
    public interface IWorkflowStep
    {
        WorkflowStep StepId { get; }

        IWorkflowViewModel ViewModel { get; }

        UserControl WindowContent { get; }

        bool IsStepRequired(UserInput userInput);

        CloseButtonAction CloseButtonAction { get; }

        Task ExecuteStep(UserInput userInput);
    }
}
