/*
 * Manages an optional add-on program bundled with the setup. IsInstalled scans the machine-wide
 * uninstall entries in the registry for a matching display name. CopyAndInstallInBackground first
 * copies the add-on installer into the install directory through CopyInstallerToInstallDir. It
 * then starts the installer without UI, using the extra arguments last passed to SetCmpValues,
 * which are empty until that call.
 */
using Microsoft.Win32;
using NLog;
using taldario.PDFCreator.Setup.GUI.ViewModels;
using taldario.PDFCreator.Setup.GUI.Workflow;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Shared.Helper;
using System;
using System.IO;
using System.Linq;
using SystemInterface.IO;

namespace taldario.PDFCreator.Setup.GUI
{
    /// <summary>
    /// Finds, copies and installs PDF Architect. Its installer is kept in the install folder, so it
    /// can also be installed later.
    /// </summary>
    public class PdfArchitectTool : IPdfArchitectTool
    {
        /// <summary>
        /// Machine-wide uninstall entries, where each subkey describes one installed product.
        /// </summary>
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private readonly IRuntimeFileLocationProvider _runtimeFileLocationProvider;
        private readonly IProcessStarter _processStarter;
        private readonly IFile _file;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private PdfArchitectParameters _parameters = new PdfArchitectParameters();

        public PdfArchitectTool(IRuntimeFileLocationProvider runtimeFileLocationProvider, IProcessStarter processStarter, IFile file)
        {
            _runtimeFileLocationProvider = runtimeFileLocationProvider;
            _processStarter = processStarter;
            _file = file;
        }

        public bool IsInstalled()
        {
            using (var uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                // A missing uninstall key gives false. Each product subkey is opened and disposed
                // in turn. It matches only when its DisplayName is a string beginning with the
                // expected prefix; a vanished subkey or a missing or non-string value counts as no
                // match.
                return uninstall != null && uninstall.GetSubKeyNames().Any(name =>
                {
                    using (var product = uninstall.OpenSubKey(name))
                        return (product?.GetValue("DisplayName") as string)?.StartsWith("PDF Architect") == true;
                });
            }
        }

        public void CopyAndInstallInBackground(UserInput userInput)
        {
            var installer = CopyInstallerToInstallDir(userInput);
            // A failed copy is already logged and returns null, so nothing is started.
            if (installer == null)
                return;

            try
            {
                // Trim drops the trailing space when no extra arguments were set, so empty
                // Arguments gives "/VERYSILENT /NORESTART". A failure to start is only logged, and
                // the main setup goes on.
                _processStarter.StartWithSameElevation(installer, ("/VERYSILENT /NORESTART " + _parameters.Arguments).Trim());
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Could not start the PDF Architect installer");
            }
        }

        /// <returns>The copied installer, or null when it could not be copied.</returns>
        public string CopyInstallerToInstallDir(UserInput userInput)
        {
            var source = _runtimeFileLocationProvider.ArchitectInstallerPath;
            // The copy keeps the file name the installer has in the setup folder.
            var target = PathSafe.Combine(userInput.InstallDirectory, Path.GetFileName(source));
            try
            {
                // Overwriting lets a repeated install replace an earlier copy; any copy error is
                // logged and turned into null.
                _file.Copy(source, target, true);
                return target;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Could not copy the PDF Architect installer to {0}", target);
                return null;
            }
        }

        /// <summary>
        /// Replaces the whole parameters object. Its arguments are read when the installer starts,
        /// so this must be called before CopyAndInstallInBackground to take effect.
        /// </summary>
        public void SetCmpValues(PdfArchitectParameters parameters)
        {
            _parameters = parameters;
        }
    }
}
