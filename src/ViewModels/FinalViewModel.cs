/*
 * Drives the screen shown after a successful install. It offers launching PDFCreator, opening the
 * user guide, and a priority-support link. ExecuteWorkflowStep stores the UserInput that all three
 * commands read, and returns a task that only the launch command completes. UserInput is protected
 * and ExecuteWorkflowStep and ShowBanner are virtual so FreeFinalViewModel can add a banner.
 */
using NLog;
using taldario.Obsidian;
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.GUI.Commands;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.GUI.SetupStatusExtension;
using taldario.PDFCreator.Setup.GUI.Translations;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Helper.Translations;
using taldario.PDFCreator.Setup.Shared.Helper;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SystemInterface.IO;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public class FinalViewModel : TranslatableViewModelBase<FinalViewTranslation>, IWorkflowViewModel
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Null until ExecuteWorkflowStep runs; the commands read the install directory, language
        /// code and license key from it.
        /// </summary>
        protected UserInput UserInput;
        private readonly IPDFCreatorVersionHelper _versionHelper;
        private readonly IEditionProperties _editionProperties;
        private ISetupStatusProvider _setupStatusProvider;
    
        private readonly IProcessStarter _processStarter;
        private readonly TaskCompletionSource<object> _taskCompletionSource = new TaskCompletionSource<object>();

        public FinalViewModel(ITranslationUpdater translationUpdater, IUrlOpenCommand urlOpenCommand,
            IPDFCreatorVersionHelper versionHelper, IEditionProperties editionProperties, ISetupStatusProvider setupStatusProvider,IProcessStarter processStarter)
            : base(translationUpdater)
        {
            _setupStatusProvider = setupStatusProvider;
            _processStarter = processStarter;
            _versionHelper = versionHelper;
            _editionProperties = editionProperties;
            UrlOpenCommand = urlOpenCommand;
            StartPDFCreatorCommand = new DelegateCommand(StartPDFCreatorExecute);
            OpenUserGuideCommand = new DelegateCommand(OpenUserGuideExecute);
            // The CanExecute check keeps the support button disabled while the edition has no
            // priority support key.
            PrioritySupportCommand = new DelegateCommand(PrioritySupportExecute, PrioritySupportCanExecute);
        }

        public ICommand StartPDFCreatorCommand { get; private set; }

        public ICommand UrlOpenCommand { get; private set; }

        public ICommand OpenUserGuideCommand { get; private set; }

        public ICommand PrioritySupportCommand { get; private set; }

        public virtual bool ShowBanner => false;

        private void StartPDFCreatorExecute(object o)
        {
            try
            {
                var executableToStart = PathSafe.Combine(UserInput.InstallDirectory, "PDFCreator.exe");
                // Any failure in building the path or starting the process lands in the catch
                // below and is only logged.
                _processStarter.StartUnelevated(executableToStart);
                Logger.Info("User launched PDFCreator");
            }
            catch
            {
                Logger.Error("There was an error while launching PDFCreator");
            }
            // Runs whether or not the launch worked, so pressing the button always ends this step.
            _taskCompletionSource.TrySetResult(null); 
        }

        private void OpenUserGuideExecute(object o)
        {
            try
            {
                var docToOpen = PathSafe.Combine(UserInput.InstallDirectory, "PDFCreator_english.chm");

                // Only "de", in any letter case, selects the German guide; every other language
                // falls back to English. Failures to open the guide are ignored.
                if (UserInput.LanguageIso2LetterCode.ToLower() == "de")
                    docToOpen = PathSafe.Combine(UserInput.InstallDirectory, "PDFCreator_german.chm");

                _processStarter.StartUnelevated(docToOpen);
            }
            catch
            {
            }
        }

        private void PrioritySupportExecute(object obj)
        {
            var url = BuildPrioritySupportUrl(UserInput);
            UrlOpenCommand.Execute(url);
        }

        private string BuildPrioritySupportUrl(UserInput userInput)
        {
            var version = GetNormalizedVersionString();
            var licenseCode = userInput.LicenseKey;
            var prioritySupportKey = _editionProperties.PrioritySupportKey;

            // The edition key, normalized version and license key go into the query string as they
            // are.
            return $"https://support.example/priority-support?edition={prioritySupportKey}&version={version}&license_key={licenseCode}";
        }

        private string GetNormalizedVersionString()
        {
            // Example: "5.1.2 (Build 123)" becomes "5.1.2_(Build_123)", then "5.1.2__Build_123_".
            // Collapsing "__" gives "5.1.2_Build_123_", and trimming leaves "5.1.2_Build_123".
            return _versionHelper.FormatWithBuildNumber()
                .Replace(" ", "_").Replace("(", "_").Replace(")", "_")
                .Replace("__", "_").Trim(new[] { '_' });
        }

        private bool PrioritySupportCanExecute(object obj)
        {
            // A null or empty key disables the command.
            return !string.IsNullOrEmpty(_editionProperties.PrioritySupportKey);
        }

        public bool IsStepRequired(UserInput userInput)
        {
            return _setupStatusProvider.Status.InstalledSuccessfully();
        }

        public virtual Task ExecuteWorkflowStep(UserInput userInput)
        {
            UserInput = userInput;
            return _taskCompletionSource.Task;
        }

        public CloseButtonAction CloseButton()
        {
            return CloseButtonAction.CloseWithoutWarning;
        }
    }
}
