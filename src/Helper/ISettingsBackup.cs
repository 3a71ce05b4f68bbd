/*
 * Contract with a paired store and restore operation for settings.
 */
namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public interface ISettingsBackup
    {
        void StoreSettings();

        void RestoreSettings();
    }
}
