/*
 * Keeps one SetupStatus for its lifetime, so all holders of the same provider share one status.
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public class SetupStatusProvider : ISetupStatusProvider
    {
        public SetupStatus Status { get; } = new SetupStatus();
    }
}
