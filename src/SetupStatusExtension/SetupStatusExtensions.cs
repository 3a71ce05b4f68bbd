/*
 * Helpers over SetupStatus: one tells whether the stored result counts as installed, the other
 * copies an InstallResult into the status.
 */
using taldario.PDFCreator.Setup.GUI.Installer;

namespace taldario.PDFCreator.Setup.GUI.SetupStatusExtension
{
    public static class SetupStatusExtensions
    {
        /// <summary>
        /// An install with problems (e.g. a printer error) still counts as installed.
        /// </summary>
        public static bool InstalledSuccessfully(this SetupStatus status)
        {
            return status.SetupResult == SetupResult.Success || status.SetupResult == SetupResult.SuccessWithProblems;
        }

        public static void StoreInstallResult(this SetupStatus status, InstallResult result)
        {
            // All three values are overwritten together, so an ExitReason stored earlier is
            // replaced by the install's own.
            status.SetupResult = result.SetupResult;
            status.ExitReason = result.ExitReason;
            status.MsiExitCode = result.ExitCode;
        }
    }
}
