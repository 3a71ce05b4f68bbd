/*
 * Defines the two string keys for banner slots, one for progress and one for the final screen.
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public static class BannerSlots
    {
        public const string ProgressSlot = "setup_progress";
        public const string FinalSlot = "setup_final";
    }
}
