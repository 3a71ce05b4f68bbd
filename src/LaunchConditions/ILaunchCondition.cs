/*
 * Contract for a check that yields an ExitReason and is told whether setup is interactive.
 */
namespace taldario.PDFCreator.Setup.GUI.LaunchConditions
{
    public interface ILaunchCondition
    {
        ExitReason CheckCondition(bool isInteractive);
    }
}
