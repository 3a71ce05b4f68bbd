using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.Banners
{
    public interface IBannerManager
    {
        /// <summary>
        /// Answers null when the slot has no banner.
        /// </summary>
        Task<IBanner> GetBanner(string slot);
    }
}
