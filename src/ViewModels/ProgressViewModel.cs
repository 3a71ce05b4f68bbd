/*
 * Drives the install step of the wizard. The constructor subscribes to SetupRunner's progress and
 * action events before the step runs. ExecuteWorkflowStep starts the install and stores its
 * result. MinimumDisplayTimeTask lets derived classes keep the view visible longer; here it
 * completes at once.
 */
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.SetupStatusExtension;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper.Translations;
using System.Threading.Tasks;
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public class ProgressViewTranslation : ITranslatable
    {
        public string PleaseWait { get; private set; } = "Please wait while PDFCreator is being installed.";
    }

    /// <summary>
    /// Runs the installation, shows its progress and current action, and stores the result in the
    /// setup status. The step ends after the install and the minimum display time.
    /// </summary>
    public class ProgressViewModel : TranslatableViewModelBase<ProgressViewTranslation>, IWorkflowViewModel
    {
        private readonly ISetupRunner _setupRunner;
        private readonly ISetupStatusProvider _setupStatusProvider;
        private int _progressPercentage;
        private string _currentAction;

        public ProgressViewModel(ITranslationUpdater translationUpdater, ISetupRunner setupRunner,
            ISetupStatusProvider setupStatusProvider) : base(translationUpdater)
        {
            _setupRunner = setupRunner;
            _setupStatusProvider = setupStatusProvider;
            _setupRunner.ProgressPercentageChanged += (sender, args) =>
                ProgressPercentage = args.Total > 0 ? args.Current * 100 / args.Total : 0;
            _setupRunner.CurrentActionChanged += (sender, action) => CurrentAction = action;
        }

        public int ProgressPercentage
        {
            get => _progressPercentage;
            private set => SetProperty(ref _progressPercentage, value);
        }

        public string CurrentAction
        {
            get => _currentAction;
            private set => SetProperty(ref _currentAction, value);
        }

        /// <summary>
        /// Already complete here, so the step ends as soon as the install does; derived classes can
        /// return a longer task.
        /// </summary>
        public virtual Task MinimumDisplayTimeTask => Task.CompletedTask;

        /// <summary>
        /// The setter ignores its value, so the ad panel stays hidden unless a derived class
        /// overrides it.
        /// </summary>
        public virtual bool ShowAdPanel
        {
            get => false;
            set { }
        }

        public bool IsStepRequired(UserInput userInput)
        {
            return true;
        }

        public virtual async Task ExecuteWorkflowStep(UserInput userInput)
        {
            var result = await _setupRunner.RunInstall(userInput);
            _setupStatusProvider.Status.StoreInstallResult(result);

            // Awaited after the result is stored, so the status is already set while the view may
            // still be showing.
            await MinimumDisplayTimeTask;
        }

        public CloseButtonAction CloseButton()
        {
            // The MSI run cannot be interrupted.
            return CloseButtonAction.Hidden;
        }
    }
}
