/*
 * Setup outcomes numbered 0 to 3, rising from Unknown through Failed and partial success to
 * Success.
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public enum SetupResult
    {
        Unknown = 0,
        Failed = 1,
        SuccessWithProblems = 2,
        Success = 3
    }
}
