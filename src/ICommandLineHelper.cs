/*
 * Contract for evaluating command line arguments into a UserInput passed in.
 */
using taldario.PDFCreator.Setup.GUI.Workflow;

namespace taldario.PDFCreator.Setup.GUI
{
    public interface ICommandLineHelper
    {
        void Evaluate(UserInput userInput, string[] commandlineArgs);
    }
}
