/*
 * Shows and activates the application's main window. The work is marshalled onto the UI dispatcher
 * and waited for, so callers on other threads can use it. Without a main window nothing happens.
 */
using taldario.PDFCreator.Setup.Banners.Helper;
using System.Windows;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public class WindowHandleProvider : IWindowHandleProvider
    {
        public void UnHideMainWindow()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = Application.Current.MainWindow;
                mainWindow?.Show();
                mainWindow?.Activate();
            });
        }
    }
}
