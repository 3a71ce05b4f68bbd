/*
 * Offers PDF Architect a second time as a workflow step and waits for the user to accept or
 * decline it. IsStepRequired shows the step only when Architect is neither selected nor already
 * installed. ExecuteWorkflowStep stores the shared UserInput and returns a pending task. Either
 * command writes its choice into that input and then completes the task, so ExecuteWorkflowStep
 * must have run before a button is pressed.
 */
using taldario.Obsidian;
using taldario.PDFCreator.Setup.GUI.Translations;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper.Translations;
using taldario.PDFCreator.Setup.Shared.Helper;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public class ArchitectSecondChanceViewModel : TranslatableViewModelBase<ArchitectSecondChanceViewTranslation>,
        IWorkflowViewModel
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IPdfArchitectTool _pdfArchitectTool;
        /// <summary>
        /// Completed by the first command; a later press (a double-click or the other button) still
        /// records its choice, but does not complete it again.
        /// </summary>
        private readonly TaskCompletionSource<object> _taskCompletionSource = new TaskCompletionSource<object>();
        /// <summary>
        /// Assigned by ExecuteWorkflowStep; both command handlers write through it without a null
        /// check, so they rely on that call having happened first.
        /// </summary>
        private UserInput _userInput;

        public ArchitectSecondChanceViewModel(ITranslationUpdater translationUpdater, IPdfArchitectTool pdfArchitectTool)
            : base(translationUpdater)
        {
            _pdfArchitectTool = pdfArchitectTool;
        }

        /// <summary>
        /// Each read of these properties builds a new DelegateCommand, but every instance calls the
        /// same handlers and completes the same task source.
        /// </summary>
        public ICommand ContinueWithArchitectCommand => new DelegateCommand(ContinueWithArchitect);
        public ICommand ContinueWithoutArchitectCommand => new DelegateCommand(ContinueWithoutArchitect);

        private void ContinueWithoutArchitect(object obj)
        {
            Logger.Info("User declined PDF Architect install on second chance screen");
            // Declining records the second-chance outcome and clears the Architect selection, so
            // later steps see Architect as not chosen.
            _userInput.PdfArchitectSecondChanceSelection = PdfArchitectSecondChance.DeclinedAccepted;
            _userInput.PdfArchitectIsSelected = false;
            _taskCompletionSource.TrySetResult(null);
        }

        private void ContinueWithArchitect(object obj)
        {
            Logger.Info("User accepted PDF Architect install on second chance screen");
            _userInput.PdfArchitectIsSelected = true;
            _userInput.PdfArchitectSecondChanceSelection = PdfArchitectSecondChance.Accepted;
            _taskCompletionSource.TrySetResult(null);
        }

        public bool IsStepRequired(UserInput userInput)
        {
            // Example: a user who ticked Architect earlier yields false at the first test, and so
            // does a machine with Architect already installed; only when both are false is the
            // screen shown.
            return !userInput.PdfArchitectIsSelected && !_pdfArchitectTool.IsInstalled();
        }

        public Task ExecuteWorkflowStep(UserInput userInput)
        {
            _userInput = userInput;
            // The same task is returned on every call, so a repeat call after a button press gets
            // an already completed task.
            return _taskCompletionSource.Task;
        }

        public CloseButtonAction CloseButton()
        {
            return CloseButtonAction.CloseWithWarning;
        }
    }
}
