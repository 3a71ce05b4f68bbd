/*
 * Lists the answers a user can give to a message.
 */
namespace taldario.PDFCreator.Setup.GUI.Interactions
{
    public enum MessageResponse
    {
        Cancel,
        MoreInfo,
        No,
        OK,
        Skip,
        Retry,
        Yes
    }
}
