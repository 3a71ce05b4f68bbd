/*
 * Declares the check for an installation made by the former Inno Setup based setup.
 */
namespace taldario.PDFCreator.Setup.Shared.Helper
{
    public interface IInnoSetupHelper
    {
        bool IsPdfcreatorInnoSetupInstalled();
    }
}
