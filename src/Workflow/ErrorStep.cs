/*
 * Wraps the error screen as a workflow step of kind ErrorStep. It keeps the ErrorViewModel typed,
 * so ShowError can hand an exception straight to it and return that model's task unchanged. The
 * base class binds the view to the model.
 */
using taldario.PDFCreator.Setup.GUI.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace taldario.PDFCreator.Setup.GUI.Workflow
{
    public class ErrorStep : ViewModelStep, IErrorStep
    {
        private readonly ErrorViewModel _errorViewModel;

        public ErrorStep(ErrorViewModel errorViewModel, UserControl view)
            : base(WorkflowStep.ErrorStep, errorViewModel, view)
        {
            _errorViewModel = errorViewModel;
        }

        public Task ShowError(Exception exception)
        {
            return _errorViewModel.ShowError(exception);
        }
    }
}
