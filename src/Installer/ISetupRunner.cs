/*
 * Contract for running the install for a UserInput asynchronously; progress and current action
 * arrive through events, while version, log file and MSI error code are read as properties.
 */
using System;
using System.Threading.Tasks;
using taldario.PDFCreator.Setup.GUI.Workflow;

namespace taldario.PDFCreator.Setup.GUI.Installer
{
    public interface ISetupRunner
    {
        event EventHandler<ProgressEventArgs> ProgressPercentageChanged;

        event EventHandler<string> CurrentActionChanged;

        string VersionString { get; }
        string LogFile { get; }
        int MsiErrorCode { get; }

        void InitSetup();

        Task<InstallResult> RunInstall(UserInput userInput);
    }
}
