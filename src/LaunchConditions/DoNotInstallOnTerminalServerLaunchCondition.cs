/*
 * Stops installation on machines detected as terminal servers. It records
 * TerminalServerEditionIsRequired in the shared setup status and returns it. Interactive runs
 * first show an error dialog that can open an information page.
 */
using NLog;
using taldario.Obsidian;
using taldario.PDFCreator.Setup.GUI.Commands;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.GUI.Translations;
using taldario.PDFCreator.Setup.Shared.Helper;
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.LaunchConditions
{
    public class DoNotInstallOnTerminalServerLaunchCondition : LaunchConditionBase
    {
        private readonly ITerminalServerDetection _terminalServerDetection;
        private readonly IUrlOpenCommand _urlOpenCommand;
        private readonly ISetupStatusProvider _setupStatusProvider;
        private readonly IInteractionInvoker _interactionInvoker;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public DoNotInstallOnTerminalServerLaunchCondition(ITranslationFactory translationFactory, ITerminalServerDetection terminalServerDetection, IUrlOpenCommand urlOpenCommand, ISetupStatusProvider setupStatusProvider, IInteractionInvoker interactionInvoker)
            : base(translationFactory)
        {
            _terminalServerDetection = terminalServerDetection;
            _urlOpenCommand = urlOpenCommand;
            _setupStatusProvider = setupStatusProvider;
            _interactionInvoker = interactionInvoker;
        }

        public override ExitReason CheckCondition(bool isInteractive)
        {
            if (!_terminalServerDetection.IsTerminalServer())
                return ExitReason.Success;

            // Silent runs get no dialog but fail the same way.
            if (isInteractive)
                NotifyUser();

            Logger.Error("PDFCreator Terminal Server is required for machines running remote desktop services.");
            _setupStatusProvider.Status.ExitReason = ExitReason.TerminalServerEditionIsRequired;
            return ExitReason.TerminalServerEditionIsRequired;
        }

        /// <summary>
        /// The answer is read right after Invoke, so Invoke must return only once the user has
        /// chosen Yes or No. Only Yes opens the page.
        /// </summary>
        private void NotifyUser()
        {
            var interaction = new MessageInteraction(Translation.TerminalServerIsRequired + "\n\n" + Translation.LikeToLearnMoreAboutPDFCreatorTs,
                MessageOptions.YesNo, MessageIcon.Error);
            _interactionInvoker.Invoke(interaction);

            if (interaction.Response == MessageResponse.Yes)
                _urlOpenCommand.Execute("https://go.example/setup/terminal-server-info");
        }
    }
}
