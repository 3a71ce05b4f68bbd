// Stand-in for the ad service that delivers banners: it answers no banner for every slot.
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.Banners
{
    public class NoBannerManager : IBannerManager
    {
        public Task<IBanner> GetBanner(string slot)
        {
            return Task.FromResult<IBanner>(null);
        }
    }
}
