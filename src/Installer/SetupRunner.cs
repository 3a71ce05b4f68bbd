/*
 * Runs a complete installation from the user's input. It applies edition restrictions, builds the
 * MSI arguments and runs the pre-install tasks: it records the current printers, backs up settings
 * and uninstalls an identical installed version. It then drives the MSI through IWixSharpSetup,
 * turns the SetupComplete event into an awaited task, and runs the post-install tasks: printers,
 * PDF Architect, settings restore and setup language. The printers recorded before the MSI are
 * kept in a field and compared afterwards to find printers the install removed. Progress and the
 * current step reach the GUI through ProgressPercentageChanged and CurrentActionChanged.
 */
using Microsoft.Win32;
using NLog;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Shared;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Translatable;
using TaskCompletionSource = System.Threading.Tasks.TaskCompletionSource<bool>;

namespace taldario.PDFCreator.Setup.GUI.Installer
{
    /// <summary>
    /// The property defaults are the English step texts sent through CurrentActionChanged.
    /// </summary>
    public class SetupRunnerTranslation : ITranslatable
    {
        public string InstallingPrinter { get; private set; } = "Installing printer";
        public string UpdatingPDFCreator { get; private set; } = "Updating existing installation";
        public string InstallingPDFCreator { get; private set; } = "Installing PDFCreator";
        public string BackupSettingsAndPrinters { get; private set; } = "Creating a backup of all settings and printers";
        public string UninstallingPDFCreator { get; private set; } = "Uninstalling PDFCreator";
    }

    /// <summary>
    /// Describes how RunInstall ended: an exit code, a reason and an overall result that can
    /// distinguish full success from success with problems.
    /// </summary>
    public class InstallResult
    {
        public InstallResult(int exitCode, ExitReason exitReason, SetupResult setupResult)
        {
            ExitCode = exitCode;
            ExitReason = exitReason;
            SetupResult = setupResult;
        }

        public int ExitCode { get; }
        public ExitReason ExitReason { get; }
        public SetupResult SetupResult { get; }
    }

    public class SetupRunner : ISetupRunner
    {
        private readonly ISetupParamsHelper _setupParamsHelper;
        private readonly IInnoSetupHelper _innoSetupHelper;
        private readonly IPrinterHelper _printerHelper;
        private readonly IPrinterInstaller _printerInstaller;
        private readonly ISettingsBackup _settingsBackup;
        private readonly IPdfArchitectTool _pdfArchitectTool;
        private readonly IEditionProperties _editionProperties;
        private readonly IUserInputHelper _userInputHelper;
        private readonly IAppSearchWrapper _appSearchWrapper;
        private readonly IWixSharpSetup _wixSharpSetup;
        private readonly IProcessStarter _processStarter;
        /// <summary>
        /// This field is not readonly because the TranslationChanged handler replaces it when the
        /// language changes.
        /// </summary>
        private SetupRunnerTranslation _translation;
        public event EventHandler<ProgressEventArgs> ProgressPercentageChanged;
        public event EventHandler<string> CurrentActionChanged;

        public string VersionString => _wixSharpSetup.ProductVersion;
        public string LogFile => _wixSharpSetup.LogFile;
        public int MsiErrorCode => _wixSharpSetup.MsiErrorCode;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public SetupRunner(ISetupParamsHelper setupParamsHelper, IInnoSetupHelper innoSetupHelper, IPrinterHelper printerHelper,
            IPrinterInstaller printerInstaller, ISettingsBackup settingsBackup, IPdfArchitectTool pdfArchitectTool,
            IEditionProperties editionProperties, IUserInputHelper userInputHelper, ITranslationFactory translationFactory,
            IAppSearchWrapper appSearchWrapper, IWixSharpSetup wixSharpSetup, IProcessStarter processStarter)
        {
            _setupParamsHelper = setupParamsHelper;
            _innoSetupHelper = innoSetupHelper;
            _printerHelper = printerHelper;
            _printerInstaller = printerInstaller;
            _settingsBackup = settingsBackup;
            _pdfArchitectTool = pdfArchitectTool;
            _editionProperties = editionProperties;
            _userInputHelper = userInputHelper;
            _appSearchWrapper = appSearchWrapper;
            _wixSharpSetup = wixSharpSetup;
            _processStarter = processStarter;

            _translation = translationFactory.CreateTranslation<SetupRunnerTranslation>();
            translationFactory.TranslationChanged += (sender, args) => _translation = translationFactory.UpdateOrCreateTranslation(_translation);
        }

        public void InitSetup()
        {
            _wixSharpSetup.InitSetup();
        }


        /// <summary>
        /// MSI action names are only logged here and are not passed on as the current action.
        /// </summary>
        private void UpdateInstallAction(string msiAction)
        {
            _logger.Info("MSI Action: " + msiAction);
        }

        private void UpdateCurrentAction(string action)
        {
            CurrentActionChanged?.Invoke(this, action);
        }

        private void HandleMsiProgressChanged(IWixSharpSetup msiSetup)
        {
            ProgressPercentageChanged?.Invoke(this, new ProgressEventArgs(msiSetup.ProgressCurrentPosition, msiSetup.ProgressTotal));
        }

        /// <summary>
        /// Runs msiexec silently with "/qn /x" followed by the product code found through the
        /// upgrade code. The exit is awaited on a worker thread. IsCurrentlyInstalled is cleared
        /// whatever the exit code, and the caller verifies the removal separately.
        /// </summary>
        private async Task<int> UninstallMsi()
        {
            _logger.Info("Starting Deinstallation");

            UpdateCurrentAction(_translation.UninstallingPDFCreator);

            var productCode = _appSearchWrapper.GetProductCodeFromUpgradeCode();

            var msiStartInfo = new ProcessStartInfo
            {
                FileName = "msiexec.exe",
                RedirectStandardInput = true,
                RedirectStandardOutput = false,
                Arguments = "/qn /x" + productCode,
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
            };

            using (var process = _processStarter.StartWithSameElevation(msiStartInfo))
            {
                await Task.Run(() => process.WaitForExit());

                _wixSharpSetup.IsCurrentlyInstalled = false;
                _logger.Info("MSI completed uninstallation with exit code {0}", process.ExitCode);
                return process.ExitCode;
            }
        }

        /// <summary>
        /// The pattern is not anchored, so it also matches SERVICEPASSWORD and PROXYPASSWORD. It
        /// skips doubled quotes inside a value, so SERVICEPASSWORD="a""b" becomes
        /// SERVICEPASSWORD="***". A null input is treated as empty.
        /// </summary>
        private static string MaskSecretArguments(string args)
        {
            return Regex.Replace(args ?? "", @"(PASSWORD|LICENSEKEY)=""(?:[^""]|"""")*""", @"$1=""***""");
        }

        public async Task<InstallResult> RunInstall(UserInput userInput)
        {
            _logger.Info("Starting installation");
            int[] acceptedResultCodes = { 0, 1641, 3010 }; //Success, Success with restart initiated, Success with reboot required
            // Restrictions come first, so the package gets no component the edition does not offer.
            _userInputHelper.ApplyRestrictions(userInput);
            var args = _setupParamsHelper.GetSetupArgs(userInput);

            // An older Inno Setup installation makes the MSI update its printers. The flag is
            // appended after quoting, so it stays unquoted.
            if (_innoSetupHelper.IsPdfcreatorInnoSetupInstalled())
            {
                _logger.Info("Found an Inno Setup installation");
                UpdateCurrentAction(_translation.UpdatingPDFCreator);
                args += " UPDATEPRINTER=TRUE";
            }

            _logger.Info("MSI arguments: " + MaskSecretArguments(args));

            // If the pre-install tasks fail, the MSI never starts and their result is returned
            // unchanged.
            var preInstallResult = await RunPreInstallTasks(userInput);
            if (preInstallResult.SetupResult != SetupResult.Success)
                return preInstallResult;

            UpdateCurrentAction(_translation.InstallingPDFCreator);

            //Use TaskCompletionSource to convert 'event' into Task that can be awaited
            _logger.Info("Execute MSI");

            // The source completes when the setup raises SetupComplete, which lets this method
            // await the end of the MSI run.
            var tcs = new TaskCompletionSource();

            // These handlers stay attached to the setup after the method returns.
            _wixSharpSetup.ActionStarted += (sender, a) => { UpdateInstallAction(_wixSharpSetup.CurrentActionName); };
            _wixSharpSetup.ProgressChanged += (sender, a) => { HandleMsiProgressChanged(_wixSharpSetup); };
            _wixSharpSetup.SetupComplete += (sender, a) => { tcs.SetResult(true); };

            _wixSharpSetup.StartInstall(args);

            // MsiErrorCode is only read after completion, because it holds the result of this run.
            await tcs.Task;

            // 1641 and 3010 mean the install succeeded but needs or started a restart, so
            // post-install tasks still run.
            if (acceptedResultCodes.Contains(MsiErrorCode))
            {
                _logger.Info("MSI completed successfully with exit code {0}", MsiErrorCode);
                return await RunPostInstallTasks(userInput);
            }

            _logger.Error("MSI failed with exit code {0}", MsiErrorCode);
            return new InstallResult(MsiErrorCode, ExitReason.GenericMsiError, SetupResult.Failed);
        }

        private bool SameVersionInstalled()
        {
            var version = new Version(VersionString);

            var installedVersion = _appSearchWrapper.GetProductVersionFromUpgradeCode();
            if (installedVersion == null)
                return false;

            return version == installedVersion;
        }

        /// <summary>
        /// Printers and settings are captured before anything is uninstalled, so they can be
        /// compared and restored later. After uninstalling an identical version the check is
        /// repeated, and if it is still present the run fails with msiexec's exit code.
        /// </summary>
        private async Task<InstallResult> RunPreInstallTasks(UserInput userInput)
        {
            _logger.Info("Run RunPreInstallTasks");

            UpdateCurrentAction(_translation.BackupSettingsAndPrinters);

            CollectCurrentPrinters();

            _settingsBackup.StoreSettings();

            if (SameVersionInstalled())
            {
                var retCode = await UninstallMsi();
                if (SameVersionInstalled())
                {
                    _logger.Error("Failed to uninstall the current PDFCreator.");
                    return new InstallResult(retCode, ExitReason.MsiUninstallFailed, SetupResult.Failed);
                }
            }

            return new InstallResult(0, ExitReason.Success, SetupResult.Success);
        }

        /// <summary>
        /// A printer failure does not stop PDF Architect handling or the settings restore. It only
        /// turns the result into SuccessWithProblems with exit code -1. On success the MSI code is
        /// kept, so 3010 still reports a pending reboot.
        /// </summary>
        private async Task<InstallResult> RunPostInstallTasks(UserInput userInput)
        {
            _logger.Info("Run RunPostInstallTasks");

            InstallResult result = null;
            if (!await InstallPrinter(userInput))
                result = new InstallResult(-1, ExitReason.PrinterError, SetupResult.SuccessWithProblems);

            CopyOrInstallArchitect(userInput);
            _settingsBackup.RestoreSettings();

            if (result == null)
                result = new InstallResult(MsiErrorCode, ExitReason.Success, SetupResult.Success);

            WriteSetupLanguageToRegistry(userInput);

            return result;
        }

        /// <summary>
        /// The key is opened for writing under HKLM. If it does not exist, key is null and nothing
        /// is written. Any exception, such as missing access rights, only produces a warning.
        /// </summary>
        private void WriteSetupLanguageToRegistry(UserInput userInput)
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(ProjectConstants.RegistrySettingsPath, true))
                    key?.SetValue("SetupLanguage", userInput.LanguageIso2LetterCode);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Could not write setup language to registry!");
            }
        }

        private void CopyOrInstallArchitect(UserInput userInput)
        {
            if (userInput.PdfArchitectIsSelected)
            {
                _logger.Info("Installing PDF Architect (in background)");
                _pdfArchitectTool.CopyAndInstallInBackground(userInput);
            }
            else
            {
                _logger.Info("Copying PDF Architect installer");
                _pdfArchitectTool.CopyInstallerToInstallDir(userInput);
            }
        }

        /// <summary>
        /// Missing printers are computed after the MSI has run. Progress jumps to 90 of 100 before
        /// the printer work starts.
        /// </summary>
        private async Task<bool> InstallPrinter(UserInput userInput)
        {
            var missingPrinters = GetMissingPrinters();
            if (_editionProperties.InstallPrinter || missingPrinters.Any())
            {
                _logger.Info("Installing or updating printers");
                UpdateCurrentAction(_translation.InstallingPrinter);
                ProgressPercentageChanged?.Invoke(this, new ProgressEventArgs(90, 100));

                return await _printerInstaller.InstallOrUpdatePrinterIfRequired(userInput.InstallDirectory, missingPrinters);
            }
            return true;
        }

        /// <summary>
        /// This stays empty until CollectCurrentPrinters runs, and while it is empty no printer can
        /// count as missing.
        /// </summary>
        private List<string> _previouslyInstalledPrinters = new List<string>();

        private void CollectCurrentPrinters()
        {
            _previouslyInstalledPrinters = _printerHelper.GetPdfCreatorPrinters();

            _logger.Info("Current PDFCreator printers: " + string.Join(",", _previouslyInstalledPrinters));
        }

        private List<string> GetMissingPrinters()
        {
            var printersAfterInstall = _printerHelper.GetPdfCreatorPrinters();

            // This is a set difference, so duplicates collapse. For example, before {PDFCreator,
            // Invoice} and after {PDFCreator} gives {Invoice}.
            var missingPrinters = _previouslyInstalledPrinters.Except(printersAfterInstall).ToList();

            if (missingPrinters.Any())
                _logger.Warn("Missing printers: " + string.Join(",", missingPrinters));

            return missingPrinters;
        }
    }
}
