/*
 * Contract for preparing an install directory path and testing access to it.
 */
namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public interface IInstallDirectoryHelper
    {
        string EnsurePDFCreatorFolder(string dir);

        bool CheckAccess(string installDirectory);
    }
}
