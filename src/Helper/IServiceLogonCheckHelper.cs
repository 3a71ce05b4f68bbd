/*
 * Contract for testing whether a full user name and password can log on.
 */
namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public interface IServiceLogonCheckHelper
    {
        bool CanLogon(string fullUserName, string password);
    }
}
