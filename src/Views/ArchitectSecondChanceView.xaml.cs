/*
 * Code-behind of a WPF user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace taldario.PDFCreator.Setup.GUI.Views
{
    public partial class ArchitectSecondChanceView : UserControl
    {
        public ArchitectSecondChanceView()
        {
            InitializeComponent();
        }
    }
}
