/*
 * Contract for letting the user pick a user and returning a PickerResult.
 */
namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public interface IDirectoryObjectPicker
    {
        PickerResult InvokePickUser();
    }
}
