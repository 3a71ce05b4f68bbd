/*
 * Shows a user-picker dialog that accepts a single account and returns the chosen name in a
 * PickerResult. It first probes whether the computer belongs to a domain and uses the answer as
 * the dialog's default location; all locations stay allowed. Cancelling, selecting nothing, or any
 * exception while the dialog runs gives an unsuccessful result with an empty name.
 */
using System.DirectoryServices.ActiveDirectory;
using System.Windows.Forms;
using Tulpep.ActiveDirectoryObjectPicker;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    public class DirectoryObjectPicker : IDirectoryObjectPicker
    {
        public PickerResult InvokePickUser()
        {
            Locations locations;
            try
            {
                // Called only for its exception: ActiveDirectoryObjectNotFoundException means no
                // domain. Any other exception from this call is not caught here and leaves the
                // method.
                Domain.GetComputerDomain();
                locations = Locations.JoinedDomain; // The computer is in a domain
            }
            catch (ActiveDirectoryObjectNotFoundException)
            {
                locations = Locations.LocalComputer; // The computer is not in a domain
            }

            try
            {
                var pickerDialog = new DirectoryObjectPickerDialog
                {
                    AllowedObjectTypes = ObjectTypes.Users,
                    DefaultObjectTypes = ObjectTypes.Users,
                    AllowedLocations = Locations.All,
                    DefaultLocations = locations,
                    MultiSelect = false,
                    ShowAdvancedView = false
                };

                var dialogResult = pickerDialog.ShowDialog();

                if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                {
                    if (pickerDialog.SelectedObject != null)
                    {
                        // Prefers the user principal name. When it is empty, the name is prefixed
                        // for a local account, so an account named builder becomes ".\builder".
                        var userName = pickerDialog.SelectedObject.Upn != ""
                            ? pickerDialog.SelectedObject.Upn
                            : ".\\" + pickerDialog.SelectedObject.Name;

                        return new PickerResult(true, userName);
                    }
                }
            }
            catch
            {
                // ignored
            }
            // Reached on cancel, on an OK with no selected object, or after any swallowed
            // exception.
            return new PickerResult(false, "");
        }
    }

    /// <summary>
    /// Immutable result: Success tells whether a user was picked, and Name holds the formatted
    /// account name or an empty string.
    /// </summary>
    public class PickerResult
    {
        public PickerResult(bool success, string name)
        {
            Success = success;
            Name = name;
        }

        public bool Success { get; }

        public string Name { get; }
    }
}
