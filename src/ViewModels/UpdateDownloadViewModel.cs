/*
 * Carries the download progress to the view and lets the view cancel the download through the
 * source it was given.
 */
using taldario.Obsidian;
using System.ComponentModel;
using System.Threading;

namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    /// <summary>
    /// Progress of the update download; the X of the view cancels it.
    /// </summary>
    public class UpdateDownloadViewModel : INotifyPropertyChanged
    {
        private int _progressPercentage;

        public UpdateDownloadViewModel(CancellationTokenSource cancellationTokenSource)
        {
            // Cancels the same source that UpdateManager linked to the WebClient, which aborts the
            // download.
            CancelCommand = new DelegateCommand(o => cancellationTokenSource.Cancel());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DelegateCommand CancelCommand { get; }

        public int ProgressPercentage
        {
            get => _progressPercentage;
            set
            {
                _progressPercentage = value;
                // Raised on every set, even when the value is unchanged, so the bound progress
                // follows each WebClient report.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProgressPercentage)));
            }
        }
    }
}
