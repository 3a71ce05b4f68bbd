/*
 * Holds the setup workflow until Windows Installer or one of the product's own applications stops
 * running, detecting each through a named global mutex. IsStepRequired makes the step appear only
 * when at least one of the four mutexes exists. ExecuteWorkflowStep then loops: each pass finds
 * the first existing mutex in list order, shows that app's warning, and waits for the mutex. It
 * then rescans from the top and ends only when a whole pass finds none. WarningMessage raises
 * change notification, so the view's text follows the app being waited on.
 */
using NLog;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.Translations;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper.Translations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public class CheckForRunningAppsViewModel : TranslatableViewModelBase<CheckForRunningAppsTranslations>, IWorkflowViewModel
    {
        private readonly IMutexHelper _mutexHelper;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private string _warningMessage;
        /// <summary>
        /// Pairs each mutex name with a function that builds its warning, so the translation is
        /// read when the warning is shown and uses the current language.
        /// </summary>
        private readonly List<Tuple<string, Func<string>>> _mutexList;

        public const string MsiMutexName = @"Global\_MSIExecute";
        public const string PdfCreatorMutexName = @"Global\PDFCreator-137a7751-1070-4db4-a407-83c1625762c7";
        public const string HotFolderMutexName = @"Global\HotFolder-c89655c8-6664-47cc-a579-43602aff330f";
        public const string Images2PdfMutexName = @"Global\Images2PDF-84deb3bb-9466-46fe-926c-edefd11d0924";

        public CheckForRunningAppsViewModel(ITranslationUpdater translationUpdater, IMutexHelper mutexHelper) : base(translationUpdater)
        {
            _mutexHelper = mutexHelper;
            // List order is the order of checking and waiting. IsOtherAppRunning tests the same
            // names separately, so a new entry must be added in both places.
            _mutexList = new List<Tuple<string, Func<string>>>
            {
                new Tuple<string, Func<string>>(MsiMutexName, () => Translation.MsiIsRunning),
                new Tuple<string, Func<string>>(PdfCreatorMutexName, () => Translation.FormatAppIsRunning("PDFCreator")),
                new Tuple<string, Func<string>>(HotFolderMutexName, () => Translation.FormatAppIsRunning("HotFolder")),
                new Tuple<string, Func<string>>(Images2PdfMutexName, () => Translation.FormatAppIsRunning("Images2PDF")),
            };
        }

        public bool IsStepRequired(UserInput userInput)
        {
            return IsOtherAppRunning();
        }

        private bool IsOtherAppRunning()
        {
            _logger.Debug("Checking if any setup blocking applications are running");
            // Short-circuits at the first mutex found, so later names are not queried once one
            // exists.
            return _mutexHelper.Exists(MsiMutexName)
                   || _mutexHelper.Exists(PdfCreatorMutexName)
                   || _mutexHelper.Exists(HotFolderMutexName)
                   || _mutexHelper.Exists(Images2PdfMutexName);
        }

        public string WarningMessage
        {
            get => _warningMessage;
            set
            {
                _warningMessage = value;
                // Notifies on every assignment, even when the same text is set again.
                RaisePropertyChanged(nameof(WarningMessage));
            }
        }

        private async Task CheckForRunningApps()
        {
            // The empty loop body is intended, since the work happens in the condition. Example:
            // with PDFCreator and HotFolder running, pass one waits on PDFCreator and pass two
            // waits on HotFolder. Pass three finds nothing and returns false.
            while (await WaitForRunningApps(_mutexList)) { }
        }

        private async Task<bool> WaitForRunningApps(List<Tuple<string, Func<string>>> mutexList)
        {
            foreach (var (mutexName, getWarningMessage) in mutexList)
            {
                if (_mutexHelper.Exists(mutexName))
                {
                    WarningMessage = getWarningMessage.Invoke();

                    _logger.Info($"Waiting for application with mutex {mutexName} to close");
                    await _mutexHelper.WaitForMutex(mutexName);
                    // Returning true after a single wait makes the caller rescan everything. An
                    // app that started while another was being waited on is then still caught.
                    return true;
                }
            }

            // Reached only when none of the listed mutexes exists.
            return false;
        }

        public async Task ExecuteWorkflowStep(UserInput userInput)
        {
            await CheckForRunningApps();
        }

        public CloseButtonAction CloseButton()
        {
            return CloseButtonAction.CloseWithWarning;
        }
    }
}
