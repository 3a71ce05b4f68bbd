/*
 * Entry point of the setup. It picks the edition from the app configuration, builds every service
 * by hand, then fills the default user input and overrides it from the command line. Launch
 * conditions then run in order, and the first non-success result becomes the exit code. After
 * InitSetup, a very silent install runs without any window. Every other mode, plain silent
 * included, goes through the main window launcher, whose result becomes the exit code.
 */
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.GUI.Commands;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.GUI.LaunchConditions;
using taldario.PDFCreator.Setup.GUI.Manager;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Helper.Translations;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using System.Configuration;
using SystemWrapper.IO;
using Translatable;
using WixSharp.UI;

namespace taldario.PDFCreator.Setup.GUI
{
    /// <summary>
    /// Joins the classes by hand. Nothing here may name a WPF type, since the very silent install
    /// must run where WPF does not exist.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF windows need a single-threaded apartment on the main thread.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // Only the exact, case-sensitive value "Professional" selects the professional
            // edition; a missing or different value gives the free edition.
            var editionProperties = ConfigurationManager.AppSettings["Edition"] == "Professional"
                ? (IEditionProperties)new ProfessionalEditionProperties()
                : new FreeEditionProperties();
            var translationFactory = new TranslationFactory();
            var processStarter = new ProcessStarter();
            var fileLocationProvider = new RuntimeFileLocationProvider();
            var setupStatusProvider = new SetupStatusProvider();
            var innoSetupHelper = new InnoSetupHelper();
            var printerHelper = new PrinterHelper();
            var appSearchWrapper = new AppSearchWrapper();
            var versionHelper = new PDFCreatorVersionHelper();
            var interactionInvoker = new InteractionInvoker();
            var urlOpenCommand = new UrlOpenCommand(processStarter);
            var bannerManager = new NoBannerManager();
            var userInputHelper = new UserInputHelper(editionProperties, new DefaultInstallPathProvider());
            var pdfArchitectTool = new PdfArchitectTool(fileLocationProvider, processStarter, new FileWrap());
            var printerInstaller = new PrinterInstaller(fileLocationProvider, editionProperties, processStarter, printerHelper, new FileWrap());
            // The Lazy delays creating GenericSetup from the package path until it is first used.
            var wixSharpSetup = new GenericSetupWrapper(new Lazy<GenericSetup>(() => new GenericSetup(fileLocationProvider.MsiFilePath)));
            var setupRunner = new SetupRunner(new SetupParamsHelper(), innoSetupHelper, printerHelper, printerInstaller,
                new SettingsBackup(), pdfArchitectTool, editionProperties, userInputHelper, translationFactory,
                appSearchWrapper, wixSharpSetup, processStarter);

            // Defaults come first, so command-line switches can override them.
            var userInput = userInputHelper.GenerateDefaultUserInput();
            new CommandLineHelper().Evaluate(userInput, args);

            // Order matters, because the loop stops at the first failing condition. The
            // terminal-server check runs before the update check, and banners load only when both
            // pass.
            var launchConditions = new ILaunchCondition[]
            {
                new DoNotInstallOnTerminalServerLaunchCondition(translationFactory, new TerminalServerDetection(),
                    urlOpenCommand, setupStatusProvider, interactionInvoker),
                new CheckUpdateOrExitLaunchCondition(translationFactory, versionHelper, setupStatusProvider,
                    innoSetupHelper, interactionInvoker, appSearchWrapper),
                new PreLoadBannersLaunchCondition(bannerManager)
            };
            // Silent and very silent runs make every launch condition non-interactive.
            var isInteractive = !userInput.Silent && !userInput.VerySilent;
            foreach (var launchCondition in launchConditions)
            {
                var exitReason = launchCondition.CheckCondition(isInteractive);
                if (exitReason != ExitReason.Success)
                    return (int)exitReason;
            }

            // Runs only after all launch conditions passed, and before either install path.
            setupRunner.InitSetup();

            // Handled before the launcher is created, so a very silent install never constructs
            // the window launcher.
            if (userInput.VerySilent)
            {
                IVerySilentInstaller verySilentInstaller = new VerySilentInstaller(setupRunner, setupStatusProvider, new ServiceLogonCheckHelper());
                // Main is synchronous, so the async install is waited on by blocking, and its
                // ExitReason becomes the process exit code.
                return (int)verySilentInstaller.Run(userInput).GetAwaiter().GetResult();
            }

            // Reached by interactive and plain silent runs. UpdateManager is created only here, so
            // the setup update check exists only on this path.
            IMainWindowLauncher mainWindowLauncher = new MainWindowLauncher(editionProperties, translationFactory,
                new TranslationUpdater(translationFactory), setupRunner, setupStatusProvider, processStarter,
                new WindowHandleProvider(), bannerManager, pdfArchitectTool, new MutexHelper(), urlOpenCommand,
                versionHelper, interactionInvoker, new UpdateManager(editionProperties, versionHelper, processStarter));
            return (int)mainWindowLauncher.LaunchMainWindow(userInput);
        }
    }
}
