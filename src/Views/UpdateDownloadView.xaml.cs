/*
 * Code-behind that receives its view model through the constructor and sets it as DataContext
 * before InitializeComponent builds the XAML content.
 */
using taldario.PDFCreator.Setup.GUI.ViewModels;
using System.Windows.Controls;

namespace taldario.PDFCreator.Setup.GUI.Views
{
    /// <summary>
    /// Interaktionslogik für UpdateDownloadView.xaml
    /// </summary>
    public partial class UpdateDownloadView : UserControl
    {
        public UpdateDownloadView(UpdateDownloadViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
