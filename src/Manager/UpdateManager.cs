/*
 * Checks for a newer setup and, when one is offered, hands control over to it.
 * CheckAndMaybeInstallUpdate fetches the edition's update text, and ReadIniSection turns the
 * edition's section into key/value pairs. The Version value is compared with the running version,
 * and only a higher version that has a DownloadUrl goes on to DownloadAndStartUpdate. That method
 * saves the file in the temp folder while the window from ShowDownloadView shows progress, then
 * starts the file and ends this process. The returned bool is true only when the user cancelled
 * the download.
 */
using NLog;
using taldario.PDFCreator.Setup.GUI.Installer;
using taldario.PDFCreator.Setup.GUI.ViewModels;
using taldario.PDFCreator.Setup.GUI.Views;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace taldario.PDFCreator.Setup.GUI.Manager
{
    /// <summary>
    /// Reads the edition's update info (an INI text with Version and DownloadUrl in the edition's
    /// section). A newer setup is downloaded, started with this setup's arguments, and this setup
    /// exits. Only the download shows a view, so the check itself runs without WPF.
    /// </summary>
    public class UpdateManager : IUpdateManager
    {
        /// <summary>
        /// Supplies the address of the update text and the section name that ReadIniSection looks
        /// for.
        /// </summary>
        private readonly IEditionProperties _editionProperties;
        /// <summary>
        /// Gives the running version; an offered version must be strictly higher than it.
        /// </summary>
        private readonly IPDFCreatorVersionHelper _versionHelper;
        private readonly IProcessStarter _processStarter;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public UpdateManager(IEditionProperties editionProperties, IPDFCreatorVersionHelper versionHelper, IProcessStarter processStarter)
        {
            _editionProperties = editionProperties;
            _versionHelper = versionHelper;
            _processStarter = processStarter;
        }

        public async Task<bool> CheckAndMaybeInstallUpdate(CancellationToken cancellationToken)
        {
            Dictionary<string, string> updateInfo;
            try
            {
                // Any WebException, such as an unreachable server or an HTTP error status, counts
                // as no update and yields false. The WebClient is disposed once the text has
                // arrived.
                using (var webClient = new WebClient())
                    updateInfo = ReadIniSection(await webClient.DownloadStringTaskAsync(_editionProperties.UpdateInfoUrl),
                        _editionProperties.UpdateInfoUrlSectionname);
            }
            catch (WebException ex)
            {
                _logger.Info("No update information available: {0}", ex.Message);
                return false;
            }

            // Each condition ends the check with false. These are a missing or unparsable Version
            // (Version.TryParse needs at least two parts, so "5" fails), a version not above the
            // running one, or a missing DownloadUrl. For example, 5.0.3 offered to 5.0.3 stops
            // here, while 5.1.0 goes on. Key lookups ignore case because of the dictionary's
            // comparer.
            if (!updateInfo.TryGetValue("Version", out var versionText) || !Version.TryParse(versionText, out var version)
                || version <= _versionHelper.GetApplicationVersion() || !updateInfo.TryGetValue("DownloadUrl", out var downloadUrl))
                return false;

            _logger.Info("Setup update to version {0} found", version);
            // Passes on the download result, so the caller sees true only after a user cancel.
            return await DownloadAndStartUpdate(downloadUrl, cancellationToken);
        }

        /// <summary>
        /// Lines are split at '\n' and trimmed, which also strips the '\r' of Windows line ends. A
        /// missing section gives an empty dictionary, and a repeated key keeps its last value.
        /// </summary>
        private static Dictionary<string, string> ReadIniSection(string iniText, string sectionName)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string currentSection = null;
            foreach (var line in iniText.Split('\n').Select(l => l.Trim()))
            {
                // A bracketed line switches the current section. Pairs before the first header
                // never match, because currentSection is still null.
                if (line.StartsWith("[") && line.EndsWith("]"))
                    currentSection = line.Substring(1, line.Length - 2).Trim();
                else if (string.Equals(currentSection, sectionName, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                    values[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return values;
        }

        /// <returns>True if the user cancelled the download</returns>
        private async Task<bool> DownloadAndStartUpdate(string downloadUrl, CancellationToken cancellationToken)
        {
            // The local file keeps only the last segment of the URL path, without any query,
            // inside the user's temp folder. For example, …/NewSetup.exe?x=1 becomes NewSetup.exe
            // there.
            var updateFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(downloadUrl).LocalPath));
            // The linked source is cancelled by either the caller's token or the view's cancel
            // command. The registration below turns that cancel into WebClient.CancelAsync, which
            // aborts the running download. The usings dispose in reverse order, so the
            // registration is removed first.
            using (var cancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            using (var webClient = new WebClient())
            using (cancellation.Token.Register(webClient.CancelAsync))
            {
                var viewModel = new UpdateDownloadViewModel(cancellation);
                webClient.DownloadProgressChanged += (sender, args) => viewModel.ProgressPercentage = args.ProgressPercentage;
                // The window is shown before the download starts; the returned delegate closes it.
                var closeView = ShowDownloadView(viewModel);
                try
                {
                    await webClient.DownloadFileTaskAsync(downloadUrl, updateFile);
                }
                catch (Exception) when (cancellation.IsCancellationRequested)
                {
                    _logger.Info("Setup update cancelled");
                    return true;
                }
                catch (WebException ex)
                {
                    // Other download failures log a warning and return false, so the setup goes on
                    // without the update.
                    _logger.Warn(ex, "Setup update could not be downloaded");
                    return false;
                }
                finally
                {
                    // Runs on success, cancel and failure alike, so the progress window never
                    // outlives the download.
                    closeView();
                }
            }

            // The first element of GetCommandLineArgs is the program itself, so only the real
            // arguments are escaped and joined with spaces for the new setup.
            var arguments = Environment.GetCommandLineArgs().Skip(1).Select(PrinterInstaller.EscapeArgument);
            _processStarter.StartWithSameElevation(updateFile, string.Join(" ", arguments));
            // Ends the process at once with the Success code, so only the new setup keeps running.
            Environment.Exit((int)ExitReason.Success);
            return false;
        }

        /// <summary>
        /// Builds a borderless, modeless window around the download view. It is owned by and
        /// centred on the main window when a WPF application with one exists, and has no owner
        /// otherwise. Returning window.Close as an Action lets the caller close the window without
        /// holding it.
        /// </summary>
        private static Action ShowDownloadView(UpdateDownloadViewModel viewModel)
        {
            var window = new Window
            {
                Content = new UpdateDownloadView(viewModel),
                Owner = Application.Current?.MainWindow,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStyle = WindowStyle.None,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // Show rather than ShowDialog, so the call returns and the download can be awaited
            // while the window is open.
            window.Show();
            return window.Close;
        }
    }
}
