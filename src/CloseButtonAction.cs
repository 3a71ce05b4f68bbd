/*
 * Lists the three ways a workflow step can handle the window's close button.
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public enum CloseButtonAction
    {
        CloseWithWarning = 1,
        Hidden = 2,
        CloseWithoutWarning = 3
    }
}
