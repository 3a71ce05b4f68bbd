/*
 * Builds the WPF application and the setup window. On startup it walks the edition's workflow
 * steps in StepId order, shows each step that is required and awaits it. An exception in a step is
 * logged and handed to the error step. When all steps are done the window closes, which ends the
 * application, and the exit reason is read from the status provider. The free edition gets an
 * architect offer, a progress view with banners and its own final view. Other editions get a start
 * view and the plain progress and final views.
 */
using NLog;
using taldario.Obsidian;
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.Banners.Helper;
using taldario.PDFCreator.Setup.GUI.Commands;
using taldario.PDFCreator.Setup.GUI.Converters;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.Manager;
using taldario.PDFCreator.Setup.GUI.Resources;
using taldario.PDFCreator.Setup.GUI.ViewModels;
using taldario.PDFCreator.Setup.GUI.Views;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Helper.Translations;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Translatable;

namespace taldario.PDFCreator.Setup.GUI
{
    /// <summary>
    /// Runs the edition's workflow steps in the setup window. The window's classes are created
    /// only here, once the window is wanted.
    /// </summary>
    public class MainWindowLauncher : IMainWindowLauncher
    {
        private readonly IEditionProperties _editionProperties;
        private readonly ITranslationFactory _translationFactory;
        private readonly ITranslationUpdater _translationUpdater;
        private readonly ISetupRunner _setupRunner;
        private readonly ISetupStatusProvider _setupStatusProvider;
        private readonly IProcessStarter _processStarter;
        private readonly IWindowHandleProvider _windowHandleProvider;
        private readonly IBannerManager _bannerManager;
        private readonly IPdfArchitectTool _pdfArchitectTool;
        private readonly IMutexHelper _mutexHelper;
        private readonly IUrlOpenCommand _urlOpenCommand;
        private readonly IPDFCreatorVersionHelper _versionHelper;
        private readonly IInteractionInvoker _interactionInvoker;
        private readonly IUpdateManager _updateManager;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public MainWindowLauncher(IEditionProperties editionProperties, ITranslationFactory translationFactory,
            ITranslationUpdater translationUpdater, ISetupRunner setupRunner, ISetupStatusProvider setupStatusProvider,
            IProcessStarter processStarter, IWindowHandleProvider windowHandleProvider, IBannerManager bannerManager,
            IPdfArchitectTool pdfArchitectTool, IMutexHelper mutexHelper, IUrlOpenCommand urlOpenCommand,
            IPDFCreatorVersionHelper versionHelper, IInteractionInvoker interactionInvoker, IUpdateManager updateManager)
        {
            _editionProperties = editionProperties;
            _translationFactory = translationFactory;
            _translationUpdater = translationUpdater;
            _setupRunner = setupRunner;
            _setupStatusProvider = setupStatusProvider;
            _processStarter = processStarter;
            _windowHandleProvider = windowHandleProvider;
            _bannerManager = bannerManager;
            _pdfArchitectTool = pdfArchitectTool;
            _mutexHelper = mutexHelper;
            _urlOpenCommand = urlOpenCommand;
            _versionHelper = versionHelper;
            _interactionInvoker = interactionInvoker;
            _updateManager = updateManager;
        }

        public ExitReason LaunchMainWindow(UserInput userInput)
        {
            // Assigned before the window and any view are constructed, so everything created
            // afterwards sees this factory.
            TranslationExtension.TranslationFactory = _translationFactory;
            // Closing the main window shuts the application down, which makes Run below return.
            var application = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
            // Registered as an application resource so XAML can find the converter by this key.
            application.Resources.Add("InverseBoolConverter", new InverseBoolConverter());

            var mainWindow = new MainWindow(_interactionInvoker, _translationFactory);
            // Steps begin only once Run starts the dispatcher. The async handler returns at its
            // first await, which keeps the message loop free while steps run.
            application.Startup += async (sender, args) => await RunSteps(mainWindow, userInput);
            // Blocks until the application shuts down, that is, until the main window closes.
            application.Run(mainWindow);

            // This is read only after the loop ends, so it reflects what the steps recorded.
            return _setupStatusProvider.Status.ExitReason;
        }

        /// <summary>
        /// Shows and awaits each required step; /Silent runs only the steps that need no answer.
        /// </summary>
        private async Task RunSteps(MainWindow mainWindow, UserInput userInput)
        {
            // One error step instance serves both as an ordinary step in the list and as the
            // target for other steps' failures.
            var errorStep = new ErrorStep(new ErrorViewModel(_translationUpdater, _setupStatusProvider, _setupRunner,
                _editionProperties, _urlOpenCommand), new ErrorView());
            // Example: with /Silent only CheckMsiStep and ProgressStep remain. The array order
            // does not matter, because steps are sorted by StepId.
            var steps = CreateSteps(errorStep)
                .Where(step => !userInput.Silent || step.StepId == WorkflowStep.CheckMsiStep || step.StepId == WorkflowStep.ProgressStep)
                .OrderBy(step => step.StepId);

            // Filtering and sorting are lazy and take effect when this loop starts.
            foreach (var step in steps)
            {
                // Each step decides just before it runs, so changes that earlier steps made to
                // userInput count.
                if (!step.IsStepRequired(userInput))
                    continue;

                // Showing a step also sets the window's close mode to that step's mode.
                mainWindow.ShowStep(step);
                try
                {
                    await step.ExecuteStep(userInput);
                }
                catch (Exception ex)
                {
                    // After a failure the error step is shown and awaited, and then the loop goes
                    // on with the next step. The error step also stays in the list and runs there
                    // if its own check requires it.
                    _logger.Error(ex, "Unexpected error in step {0}", step.StepId);
                    mainWindow.ShowStep(errorStep);
                    await errorStep.ShowError(ex);
                }
            }

            // Closing here ends the application through OnMainWindowClose, so Run returns in
            // LaunchMainWindow.
            mainWindow.CloseAfterLastStep();
        }

        private IEnumerable<IWorkflowStep> CreateSteps(IErrorStep errorStep)
        {
            // Both editions share this one running-apps check step.
            var checkMsiStep = new ViewModelStep(WorkflowStep.CheckMsiStep,
                new CheckForRunningAppsViewModel(_translationUpdater, _mutexHelper), new CheckForRunningAppsView());

            // The workflow is chosen by the concrete type of the edition properties, not by one of
            // their values.
            if (_editionProperties is FreeEditionProperties)
                return new IWorkflowStep[]
                {
                    new ViewModelStep(WorkflowStep.ArchitectSecondChanceStep,
                        new ArchitectSecondChanceViewModel(_translationUpdater, _pdfArchitectTool), new ArchitectSecondChanceView()),
                    checkMsiStep,
                    new ViewModelStep(WorkflowStep.ProgressStep, new ProgressAdOfferViewModel(_bannerManager, _translationUpdater,
                        _setupRunner, _setupStatusProvider, _processStarter, _windowHandleProvider), new ProgressView()),
                    errorStep,
                    new ViewModelStep(WorkflowStep.FinalStep, new FreeFinalViewModel(_translationUpdater, _urlOpenCommand,
                        _versionHelper, _editionProperties, _bannerManager, _setupStatusProvider, _processStarter), new FinalView())
                };

            // Workflow for every other edition: a start step with update checks, the plain
            // progress view and the standard final view.
            return new IWorkflowStep[]
            {
                new ViewModelStep(WorkflowStep.StartStep, new StartViewModel(_translationUpdater, _updateManager), new StartView()),
                checkMsiStep,
                new ViewModelStep(WorkflowStep.ProgressStep, new ProgressViewModel(_translationUpdater, _setupRunner,
                    _setupStatusProvider), new ProgressView()),
                errorStep,
                new ViewModelStep(WorkflowStep.FinalStep, new FinalViewModel(_translationUpdater, _urlOpenCommand,
                    _versionHelper, _editionProperties, _setupStatusProvider, _processStarter), new FinalView())
            };
        }
    }
}
