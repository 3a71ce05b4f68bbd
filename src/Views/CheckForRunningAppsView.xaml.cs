/*
 * Code-behind of a WPF user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace taldario.PDFCreator.Setup.GUI.Views
{
    public partial class CheckForRunningAppsView : UserControl
    {
        public CheckForRunningAppsView()
        {
            InitializeComponent();
        }
    }
}
