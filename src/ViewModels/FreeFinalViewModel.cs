/*
 * Adds an inline advertising banner to the final screen. ExecuteWorkflowStep stores the input,
 * starts loading the banner without awaiting it, and then awaits the base step, so the user's
 * button press rather than the banner decides when the step ends. When the banner arrives,
 * BannerControl is set and announced to the view.
 */
using NLog;
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.GUI.Commands;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.GUI.SetupStatusExtension;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Helper.Translations;
using taldario.PDFCreator.Setup.Shared.Helper;
using System.Threading.Tasks;
using System.Windows;
using SystemInterface.IO;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public class FreeFinalViewModel : FinalViewModel
    {
        private readonly IBannerManager _bannerManager;
        public override bool ShowBanner => true;
        public UIElement BannerControl { get; private set; }

        public FreeFinalViewModel(ITranslationUpdater translationUpdater, IUrlOpenCommand urlOpenCommand,
            IPDFCreatorVersionHelper pdfCreatorVersionHelper, IEditionProperties editionProperties,
            IBannerManager bannerManager, ISetupStatusProvider setupStatusProvider, IProcessStarter processStarter) : base(
             translationUpdater, urlOpenCommand, pdfCreatorVersionHelper,
            editionProperties, setupStatusProvider, processStarter)
        {
            _bannerManager = bannerManager;
        }

        public override async Task ExecuteWorkflowStep(UserInput userInput)
        {
            UserInput = userInput;
            // Not awaited, so the screen appears at once and the banner fills in later. Exceptions
            // from the banner fetch are not observed here.
            ApplyBanner();

            await base.ExecuteWorkflowStep(userInput);
        }

        private async Task ApplyBanner()
        {
            var inlineBanner = await _bannerManager.GetBanner(BannerSlots.FinalSlot) as InlineBanner;
            // Any result that is not an InlineBanner, null included, leaves BannerControl null and
            // nothing is shown.
            if (inlineBanner == null)
                return;

            BannerControl = inlineBanner.UiElement.Value;
            RaisePropertyChanged(nameof(BannerControl));
        }
    }
}
