/*
 * Starts loading the progress-slot banner in the background and always returns Success. The task
 * is not awaited, so the check returns at once and a failed load cannot block startup.
 */
using taldario.PDFCreator.Setup.Banners;
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.GUI.LaunchConditions
{
    public class PreLoadBannersLaunchCondition : ILaunchCondition
    {
        private readonly IBannerManager _bannerManager;

        public PreLoadBannersLaunchCondition(IBannerManager bannerManager)
        {
            _bannerManager = bannerManager;
        }

        public ExitReason CheckCondition(bool isInteractive)
        {
            Task.Run(async () =>
            {
                await _bannerManager.GetBanner(BannerSlots.ProgressSlot);
            });

            return ExitReason.Success;
        }
    }
}
