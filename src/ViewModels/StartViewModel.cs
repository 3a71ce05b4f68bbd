/*
 * Start step of the wizard. ExecuteWorkflowStep binds the shared user input and returns a task
 * that completes only when ContinueCommand runs. The command can run only while the license key
 * holds non-whitespace text. The first time the view loads, StartView_OnLoaded starts the setup
 * update check, which ends the process when a newer setup is started.
 */
using taldario.Obsidian;
using taldario.PDFCreator.Setup.GUI.Manager;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper.Translations;
using System.Threading;
using System.Threading.Tasks;
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public class StartViewTranslation : ITranslatable
    {
        public string LicenseKeyIsRequired { get; private set; } = "Please enter your license key.";
        public string Continue { get; private set; } = "Continue";
    }

    /// <summary>
    /// Asks for the license key; the step ends with the continue command, which needs a key.
    /// </summary>
    public class StartViewModel : TranslatableViewModelBase<StartViewTranslation>, IWorkflowViewModel
    {
        private readonly IUpdateManager _updateManager;
        /// <summary>
        /// One completion source serves the whole life of the view model. TrySetResult ignores
        /// repeated continues, and a later ExecuteWorkflowStep returns the already completed task.
        /// </summary>
        private readonly TaskCompletionSource<object> _taskCompletionSource = new TaskCompletionSource<object>();
        private UserInput _userInput;
        private bool _updateCheckStarted;

        public StartViewModel(ITranslationUpdater translationUpdater, IUpdateManager updateManager)
            : base(translationUpdater)
        {
            _updateManager = updateManager;
            // The can-execute check reads LicenseKeyIsFilledOut, so every key change must refresh
            // the command through RaiseLicenseKeyChanged.
            ContinueCommand = new DelegateCommand(o => _taskCompletionSource.TrySetResult(null), o => LicenseKeyIsFilledOut);
        }

        public DelegateCommand ContinueCommand { get; }

        public string LicenseKey
        {
            // Until ExecuteWorkflowStep sets the user input, the key reads as empty, so Continue
            // stays disabled.
            get => _userInput?.LicenseKey ?? "";
            set
            {
                _userInput.LicenseKey = value;
                RaiseLicenseKeyChanged();
            }
        }

        public bool LicenseKeyIsFilledOut => !string.IsNullOrWhiteSpace(LicenseKey);

        public string LicenseKeyErrorMessage => Translation.LicenseKeyIsRequired;

        private void RaiseLicenseKeyChanged()
        {
            RaisePropertyChanged(nameof(LicenseKey));
            RaisePropertyChanged(nameof(LicenseKeyIsFilledOut));
            ContinueCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Checks for a setup update the first time the start view is loaded.
        /// </summary>
        public async void StartView_OnLoaded()
        {
            // The flag is set before the await, so any later load, even one during a running
            // check, skips the check.
            if (_updateCheckStarted)
                return;
            _updateCheckStarted = true;
            await _updateManager.CheckAndMaybeInstallUpdate(CancellationToken.None);
        }

        public bool IsStepRequired(UserInput userInput)
        {
            return true;
        }

        public Task ExecuteWorkflowStep(UserInput userInput)
        {
            _userInput = userInput;
            // Raises the key notifications, so bindings and the command pick up a key already
            // present in the user input.
            RaiseLicenseKeyChanged();
            return _taskCompletionSource.Task;
        }

        public CloseButtonAction CloseButton()
        {
            return CloseButtonAction.CloseWithWarning;
        }
    }
}
