/*
 * Setup window that shows one workflow step at a time and handles closing by the current step's
 * close mode. Hidden refuses to close. Close-with-warning asks a translated yes/no question and
 * stays open unless the answer is Yes. Any other mode closes at once.
 */
using taldario.Obsidian;
using taldario.PDFCreator.Setup.GUI.Interactions;
using taldario.PDFCreator.Setup.GUI.Workflow;
using System.ComponentModel;
using System.Windows;
using Translatable;

namespace taldario.PDFCreator.Setup.GUI
{
    /// <summary>
    /// Holds only the cancel question, with the English text as its default.
    /// </summary>
    public class MainWindowTranslation : ITranslatable
    {
        public string ReallyCancelSetup { get; private set; } = "Do you really want to cancel the setup?";
    }

    /// <summary>
    /// Shows the current step; closing follows the step's CloseButtonAction.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly IInteractionInvoker _interactionInvoker;
        private readonly MainWindowTranslation _translation;
        /// <summary>
        /// Starts as close-without-warning, so closing before any step is shown needs no
        /// confirmation.
        /// </summary>
        private CloseButtonAction _closeButtonAction = CloseButtonAction.CloseWithoutWarning;

        public MainWindow(IInteractionInvoker interactionInvoker, ITranslationFactory translationFactory)
        {
            _interactionInvoker = interactionInvoker;
            // The translation is created once here; no later language change is subscribed to.
            _translation = translationFactory.CreateTranslation<MainWindowTranslation>();
            InitializeComponent();
        }

        public void ShowStep(IWorkflowStep step)
        {
            _closeButtonAction = step.CloseButtonAction;
            StepContent.Content = step.WindowContent;
        }

        public void CloseAfterLastStep()
        {
            // The mode is reset first, since the last step's mode could otherwise refuse this
            // close or ask about it.
            _closeButtonAction = CloseButtonAction.CloseWithoutWarning;
            Close();
        }

        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            // Hidden cancels every close request, including Alt+F4 and the system menu.
            if (_closeButtonAction == CloseButtonAction.Hidden)
            {
                e.Cancel = true;
            }
            else if (_closeButtonAction == CloseButtonAction.CloseWithWarning)
            {
                var interaction = new MessageInteraction(_translation.ReallyCancelSetup, MessageOptions.YesNo, MessageIcon.Question);
                _interactionInvoker.Invoke(interaction);
                e.Cancel = interaction.Response != MessageResponse.Yes;
            }
        }
    }
}
