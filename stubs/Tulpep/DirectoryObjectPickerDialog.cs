// Stand-in for the Windows object picker of Tulpep.ActiveDirectoryObjectPicker: a small form
// with one text box; OK selects an object of that name with an empty UPN.
using System;
using System.Windows.Forms;

namespace Tulpep.ActiveDirectoryObjectPicker
{
    [Flags]
    public enum ObjectTypes
    {
        None = 0,
        Users = 1
    }

    [Flags]
    public enum Locations
    {
        None = 0,
        LocalComputer = 1,
        JoinedDomain = 2,
        All = LocalComputer | JoinedDomain
    }

    public class DirectoryObject
    {
        public DirectoryObject(string name, string upn)
        {
            Name = name;
            Upn = upn;
        }

        public string Name { get; }
        public string Upn { get; }
    }

    public class DirectoryObjectPickerDialog : CommonDialog
    {
        public ObjectTypes AllowedObjectTypes { get; set; }
        public ObjectTypes DefaultObjectTypes { get; set; }
        public Locations AllowedLocations { get; set; }
        public Locations DefaultLocations { get; set; }
        public bool MultiSelect { get; set; }
        public bool ShowAdvancedView { get; set; }
        public DirectoryObject SelectedObject { get; private set; }

        public override void Reset()
        {
            SelectedObject = null;
        }

        /// <summary>
        /// Ignores the type, location, multi-select and view settings and takes any typed name with
        /// an empty Upn. Tulpep's dialog instead shows the Windows object picker configured by
        /// those settings.
        /// </summary>
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            using (var form = new Form { Text = "Select User", Width = 300, Height = 110 })
            {
                var nameBox = new TextBox { Dock = DockStyle.Top };
                var okButton = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.Add(nameBox);
                form.Controls.Add(okButton);
                form.AcceptButton = okButton;
                if (form.ShowDialog(NativeWindow.FromHandle(hwndOwner)) != DialogResult.OK || nameBox.Text == "")
                    return false;
                SelectedObject = new DirectoryObject(nameBox.Text, "");
                return true;
            }
        }
    }
}
