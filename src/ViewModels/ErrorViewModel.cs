/*
 * Drives the error screen shown when the setup did not finish successfully. ExecuteWorkflowStep
 * chooses the message from the setup status, while ShowError displays an exception's full text.
 * Both publish the setup log path and return the same task. Nothing in this class completes that
 * task, so awaiting it does not finish on its own.
 */
using taldario.PDFCreator.Setup.GUI.Commands;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.SetupStatusExtension;
using taldario.PDFCreator.Setup.GUI.Translations;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper.Translations;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public class ErrorViewModel : TranslatableViewModelBase<ErrorViewTranslation>, IWorkflowViewModel
    {
        private readonly ISetupStatusProvider _setupStatusProvider;
        private readonly ISetupRunner _setupRunner;
        private readonly IEditionProperties _editionProperties;
        private readonly TaskCompletionSource<object> _taskCompletionSource = new TaskCompletionSource<object>();
        private string _errorMessage;
        private string _logFile;

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public ICommand OpenCommand { get; }

        /// <summary>
        /// Has no notifying setter, so any change must be followed by an explicit
        /// RaisePropertyChanged for the view to update.
        /// </summary>
        public Visibility ShowSetupLogVisibility { get; private set; } = Visibility.Visible;

        public string LogFile
        {
            get => _logFile;
            set => SetProperty(ref _logFile, value);
        }

        public ErrorViewModel(ITranslationUpdater translationUpdater, ISetupStatusProvider setupStatusProvider,
            ISetupRunner setupRunner, IEditionProperties editionProperties, IUrlOpenCommand urlOpenCommand)
            : base(translationUpdater)
        {
            _setupStatusProvider = setupStatusProvider;
            _setupRunner = setupRunner;
            _editionProperties = editionProperties;
            OpenCommand = urlOpenCommand;
        }

        public bool IsStepRequired(UserInput userInput)
        {
            // The exact negation of FinalViewModel.IsStepRequired, so for a given status exactly
            // one of the error and final screens is required.
            return !_setupStatusProvider.Status.InstalledSuccessfully();
        }

        public Task ExecuteWorkflowStep(UserInput userInput)
        {
            LogFile = _setupRunner.LogFile;
            // An uninstall failure gets fixed text and hides the log link. Every other failure
            // shows the MSI exit code and keeps the link visible.
            if (_setupStatusProvider.Status.ExitReason == ExitReason.MsiUninstallFailed)
            {
                ErrorMessage = Translation.FailedToUninstallCurrentVersion;
                ShowSetupLogVisibility = Visibility.Collapsed;
                RaisePropertyChanged(nameof(ShowSetupLogVisibility));
            }
            else
            {
                ErrorMessage = Translation.FormatErrorDuringSetup(_setupStatusProvider.Status.MsiExitCode);
            }

            return _taskCompletionSource.Task;
        }

        public Task ShowError(Exception exception)
        {
            LogFile = _setupRunner.LogFile;
            // ToString includes the exception type, message and stack trace.
            // ShowSetupLogVisibility is left as it is.
            ErrorMessage = exception.ToString();

            return _taskCompletionSource.Task;
        }

        public CloseButtonAction CloseButton()
        {
            return CloseButtonAction.CloseWithoutWarning;
        }
    }
}
