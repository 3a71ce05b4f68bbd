/*
 * Extends the progress step to show an advertisement while the installation runs.
 * ExecuteWorkflowStep starts the banner fetch and the install together and gives the banner up to
 * three seconds. An overlay banner then runs as a separate process, while an inline banner is
 * shown in the view for MinimumBannerDisplayTime. MinimumDisplayTimeTask completes once this
 * handling ends, whether it succeeded or failed. The step itself ends only when the install task
 * ends.
 */
using taldario.PDFCreator.Setup.Banners;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Helper.Translations;
using System;
using System.Threading.Tasks;
using System.Windows;
using taldario.PDFCreator.Setup.Banners.Helper;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public class ProgressAdOfferViewModel : ProgressViewModel
    {
        private readonly IBannerManager _bannerManager;
        private readonly IProcessStarter _processStarter;
        private readonly IWindowHandleProvider _windowHandleProvider;
        /// <summary>
        /// Backs MinimumDisplayTimeTask and is set to true on both the success and the failure
        /// path, so it is always completed after the banner handling.
        /// </summary>
        private readonly TaskCompletionSource<bool> _adTaskCompletionSource;
        private UIElement _adBanner;
        private Task<IBanner> _bannerTask;
        private bool _showAdPanel;

        public TimeSpan MaximumOverlayDisplayTime { get; set; } = TimeSpan.FromSeconds(60);
        public TimeSpan MinimumBannerDisplayTime { get; set; } = TimeSpan.FromSeconds(20);

        public ProgressAdOfferViewModel(IBannerManager bannerManager,
            ITranslationUpdater translationUpdater, ISetupRunner setupRunner,
            ISetupStatusProvider setupStatusProvider, IProcessStarter processStarter,
            IWindowHandleProvider windowHandleProvider)
            : base(translationUpdater, setupRunner, setupStatusProvider)
        {
            _bannerManager = bannerManager;
            _processStarter = processStarter;
            _windowHandleProvider = windowHandleProvider;

            //Used waiting task for Ads Banner to be installed
            _adTaskCompletionSource = new TaskCompletionSource<bool>();
            MinimumDisplayTimeTask = _adTaskCompletionSource.Task;
        }

        public override Task MinimumDisplayTimeTask { get; }

        public UIElement AdBanner
        {
            get => _adBanner;
            set
            {
                SetProperty(ref _adBanner, value);
                // Every assignment, null included, switches the ad panel on.
                ShowAdPanel = true;
            }
        }

        public override bool ShowAdPanel
        {
            get => _showAdPanel;
            set => SetProperty(ref _showAdPanel, value);
        }

        public override async Task ExecuteWorkflowStep(UserInput userInput)
        {
            _bannerTask = _bannerManager.GetBanner(BannerSlots.ProgressSlot);

            var bannerWaitTime = TimeSpan.FromSeconds(3);
            // The install starts before the banner wait, so both run in parallel.
            var installTask = base.ExecuteWorkflowStep(userInput);

            //Wait shortly before showing the banner, because we want to display PDF Architect url early,
            //and this can lead to a delay.
            await Task.WhenAny(_bannerTask, Task.Delay(bannerWaitTime));
            try
            {
                // A banner slower than three seconds is never shown: the check happens once and is
                // not repeated.
                if (_bannerTask.IsCompleted)
                {
                    // Awaiting a faulted banner task rethrows its exception, which the catch below
                    // turns into a completed display-time task.
                    var banner = await _bannerTask;
                    if (banner is OverlayBanner overlayBanner)
                    {
                        await ShowOverlayBanner(overlayBanner);
                    }
                    else if (banner is InlineBanner inlineBanner)
                    {
                        AdBanner = inlineBanner.UiElement.Value;
                        await Task.Delay(MinimumBannerDisplayTime);
                    }
                }

                _adTaskCompletionSource.TrySetResult(true); 
            }
            catch (Exception)
            {
                // failed to download or install, but this is fine; continue with the minimum runtime
                _adTaskCompletionSource.TrySetResult(true);
            }

            // A failure of the installation itself propagates from here to the workflow.
            await installTask;
        }

        private async Task ShowOverlayBanner(OverlayBanner overlayBanner)
        {
            // Runs on the thread pool because WaitForExit blocks until the overlay process ends.
            // Only after that is the main window unhidden.
            var overlayTask = Task.Run(() =>
            {
                var p = _processStarter.StartWithSameElevation(overlayBanner.ExePath,
                    overlayBanner.Arguments);

                p.WaitForExit();
                _windowHandleProvider.UnHideMainWindow();
            });

            //Maximum wait time, in case the process gets stuck and does not close
            var task =
                await Task.WhenAny(Task.Delay(MaximumOverlayDisplayTime), overlayTask);
            // WhenAny returns whichever task finished first. Example: an overlay closed after 10 s
            // ends the wait then, while one still open ends it at 60 s. Only a faulted overlay
            // task is awaited, to rethrow its exception.
            if (task.IsFaulted)
                await task;
        }
    }
}
