/*
 * Declares one call that shows and activates the setup's main window again.
 */
namespace taldario.PDFCreator.Setup.Banners.Helper
{
    public interface IWindowHandleProvider
    {
        void UnHideMainWindow();
    }
}
