/*
 * Contract exposing file paths for the extra installer, printer helper and MSI package.
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public interface IRuntimeFileLocationProvider
    {
        string ArchitectInstallerPath { get; }
        string PrinterHelperPath { get; }
        string MsiFilePath { get; }
    }
}
