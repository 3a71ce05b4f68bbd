/*
 * Turns a view model and its view into one workflow step. The constructor binds the view to the
 * model, and each IWorkflowStep member then forwards to the model. So whether the step is needed,
 * what it executes and how the close button acts are all decided by the view model.
 */
using System.Threading.Tasks;
using System.Windows.Controls;

namespace taldario.PDFCreator.Setup.GUI.Workflow
{
    /// <summary>
    /// A workflow step made of a view model and the view that shows it.
    /// </summary>
    public class ViewModelStep : IWorkflowStep
    {
        public ViewModelStep(WorkflowStep stepId, IWorkflowViewModel viewModel, UserControl view)
        {
            StepId = stepId;
            ViewModel = viewModel;
            WindowContent = view;
            // Set once here, so the view's WPF bindings resolve against this model; a null view
            // makes this line throw.
            view.DataContext = viewModel;
        }

        public WorkflowStep StepId { get; }
        public IWorkflowViewModel ViewModel { get; }
        public UserControl WindowContent { get; }
        /// <summary>
        /// Asked of the model on every read, so the answer follows the model's current state.
        /// </summary>
        public CloseButtonAction CloseButtonAction => ViewModel.CloseButton();

        public bool IsStepRequired(UserInput userInput)
        {
            return ViewModel.IsStepRequired(userInput);
        }

        public Task ExecuteStep(UserInput userInput)
        {
            return ViewModel.ExecuteWorkflowStep(userInput);
        }
    }
}
