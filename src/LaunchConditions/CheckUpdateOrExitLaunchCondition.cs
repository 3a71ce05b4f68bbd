/*
 * Decides at startup whether the setup runs as an update or a fresh install, or must stop because
 * a newer version is installed. IsUpdate and the exit reason are written to the shared setup
 * status, which later steps read. The check compares the version of the installed MSI product with
 * the version of this setup.
 */
using NLog;
using taldario.Obsidian;
using taldario.PDFCreator.Setup.GUI.Helper;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.GUI.Translations;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.LaunchConditions
{
    public class CheckUpdateOrExitLaunchCondition : LaunchConditionBase
    {
        private readonly IPDFCreatorVersionHelper _versionHelper;
        private readonly ISetupStatusProvider _setupStatusProvider;
        private readonly IInnoSetupHelper _innoSetupHelper;
        private readonly IInteractionInvoker _interactionInvoker;
        private readonly IAppSearchWrapper _appSearchWrapper;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public CheckUpdateOrExitLaunchCondition(ITranslationFactory translationFactory, IPDFCreatorVersionHelper versionHelper,
            ISetupStatusProvider setupStatusProvider, IInnoSetupHelper innoSetupHelper, IInteractionInvoker interactionInvoker,
            IAppSearchWrapper appSearchWrapper)
            : base(translationFactory)
        {
            _versionHelper = versionHelper;
            _setupStatusProvider = setupStatusProvider;
            _innoSetupHelper = innoSetupHelper;
            _interactionInvoker = interactionInvoker;
            _appSearchWrapper = appSearchWrapper;
        }

        public override ExitReason CheckCondition(bool isInteractive)
        {
            // An Inno Setup installation always counts as an update, without any version
            // comparison.
            if (_innoSetupHelper.IsPdfcreatorInnoSetupInstalled())
            {
                _setupStatusProvider.Status.IsUpdate = true;
                return ExitReason.Success;
            }

            var installedVersion = _appSearchWrapper.GetProductVersionFromUpgradeCode();
            // With no MSI product installed this is a fresh install, and IsUpdate is left as it
            // was.
            if (installedVersion == null)
                return ExitReason.Success;

            var newVersion = _versionHelper.GetApplicationVersion();
            if (installedVersion > newVersion)
            {
                // Silent runs skip the dialog but still stop with the same exit reason.
                if (isInteractive)
                {
                    var interaction = new MessageInteraction(Translation.HigherVersionInstalled,
                        MessageOptions.OK, MessageIcon.Error);
                    _interactionInvoker.Invoke(interaction);
                }

                Logger.Error($"Version {newVersion} can not be installed over {installedVersion}.");
                _setupStatusProvider.Status.IsUpdate = false;
                // The reason is stored in the status as well as returned, so later code can see
                // why the setup ended.
                _setupStatusProvider.Status.ExitReason = ExitReason.HigherVersionInstalled;
                return ExitReason.HigherVersionInstalled;
            }

            // User wants to install the same version as installed. Setup can be opened but the user doesn't need to
            // run the setup again and can instead use the modify option in control panel.
            if (installedVersion == newVersion)
            {
                _setupStatusProvider.Status.IsUpdate = false;
                return ExitReason.Success;
            }

            // Reaching this point means the installed version is lower, for example installed 4.2
            // and new 5.0, so the run is an update.
            _setupStatusProvider.Status.IsUpdate = true;
            return ExitReason.Success;
        }
    }
}
