/*
 * Code-behind for the start view: it selects all of the license key text when the box gets focus,
 * and forwards the Loaded event to its StartViewModel.
 */
using taldario.PDFCreator.Setup.GUI.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace taldario.PDFCreator.Setup.GUI.Views
{
    /// <summary>
    ///     Interaction logic for StartView.xaml
    /// </summary>
    public partial class StartView : UserControl
    {
        public StartView()
        {
            InitializeComponent();
        }

        private void UIElement_OnGotFocus(object sender, RoutedEventArgs e)
        {
            LicenseKeyBox.SelectAll();
        }

        private void StartView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Requires the DataContext to be a StartViewModel; any other type throws
            // InvalidCastException, and a null context throws on the call.
            var viewModel = (StartViewModel)DataContext;
            viewModel.StartView_OnLoaded();
        }
    }
}
