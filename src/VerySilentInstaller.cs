/*
 * Runs the whole install without UI and turns its outcome into an ExitReason. A service user given
 * in the input is checked first. SetupRunner then installs, and the result is stored in the shared
 * status before its ExitReason is returned.
 */
using NLog;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.SetupStatusExtension;
using taldario.PDFCreator.Setup.GUI.Workflow;
using System;
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.GUI
{
    /// <summary>
    /// Installs with no window at all (/VerySilent).
    /// </summary>
    public class VerySilentInstaller : IVerySilentInstaller
    {
        private readonly ISetupRunner _setupRunner;
        private readonly ISetupStatusProvider _setupStatusProvider;
        private readonly IServiceLogonCheckHelper _serviceLogonCheckHelper;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public VerySilentInstaller(ISetupRunner setupRunner, ISetupStatusProvider setupStatusProvider,
            IServiceLogonCheckHelper serviceLogonCheckHelper)
        {
            _setupRunner = setupRunner;
            _setupStatusProvider = setupStatusProvider;
            _serviceLogonCheckHelper = serviceLogonCheckHelper;
        }

        public async Task<ExitReason> Run(UserInput userInput)
        {
            try
            {
                // The check runs only when a service user name was supplied. A user that cannot
                // log on as a service ends the run before RunInstall is called, and the reason is
                // also stored in the status.
                if (!string.IsNullOrEmpty(userInput.ServiceUsername)
                    && !_serviceLogonCheckHelper.CanLogon(userInput.ServiceUsername, userInput.ServicePassword))
                {
                    _logger.Error("The service user {0} cannot log on as a service.", userInput.ServiceUsername);
                    _setupStatusProvider.Status.ExitReason = ExitReason.InvalidServiceLogon;
                    return ExitReason.InvalidServiceLogon;
                }

                var result = await _setupRunner.RunInstall(userInput);
                _setupStatusProvider.Status.StoreInstallResult(result);
                return result.ExitReason;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "The very silent installation failed.");
                return ExitReason.Unknown;
            }
        }
    }
}
