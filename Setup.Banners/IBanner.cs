/*
 * Marker type shared by inline and overlay banners; it declares no members.
 */
namespace taldario.PDFCreator.Setup.Banners
{
    public interface IBanner
    {
    }
}
