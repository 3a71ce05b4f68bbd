/*
 * Contract for setup logging: initialise it, expose the log file name, and copy log files to a
 * folder given the user input, exit reason and MSI log file.
 */
using taldario.PDFCreator.Setup.GUI.Workflow;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public interface ILoggingHelper
    {
        string LogFilename { get; }

        void CopyLogFilesToFolder(UserInput userInput, ExitReason exitReason, string msiLogFile);

        void InitLogging();
    }
}
