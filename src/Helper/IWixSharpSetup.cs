/*
 * Contract for driving an MSI install: InitSetup prepares it, StartInstall takes an MSI parameter
 * string, and its state is exposed as properties.
 */
using System;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public interface IWixSharpSetup
    {
        bool IsCurrentlyInstalled { get; set; }
        string CurrentActionName { get; }
        int ProgressCurrentPosition { get; }
        string ProductVersion { get; }
        string LogFile { get; }
        int MsiErrorCode { get; }
        int ProgressTotal { get; }
        void StartInstall(string msiParams);
        void InitSetup();

        #region Events

        /// <summary>
        /// The events use plain EventArgs, so handlers read CurrentActionName,
        /// ProgressCurrentPosition and ProgressTotal for details.
        /// </summary>
        event EventHandler ActionStarted;

        event EventHandler ProgressChanged;

        event EventHandler SetupComplete;

        #endregion Events
    }
}
