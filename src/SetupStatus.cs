/*
 * Mutable outcome of the run, shared through SetupStatusProvider and filled by StoreInstallResult
 * or the very silent path.
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public class SetupStatus
    {
        public bool IsUpdate { get; set; }
        public ExitReason ExitReason { get; set; }
        public int MsiExitCode { get; set; }
        public SetupResult SetupResult { get; set; }
    }
}
