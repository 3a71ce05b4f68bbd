namespace taldario.PDFCreator.Setup.GUI
{
    /// <summary>
    /// Values are grouped in ranges (0, 1–5, 100s, 200, 300), so keep new reasons inside their
    /// group.
    /// </summary>
    public enum ExitReason
    {
        /// <summary>
        /// Zero is also the default of an unset ExitReason.
        /// </summary>
        Success = 0,

        SameOrHigherVersionInstalled = 1,
        TerminalServerEditionIsRequired = 2,
        PDFCreatorServerInstalled = 3,
        HigherVersionInstalled = 4,
        MsiUninstallFailed = 5,

        LicenseCheckFailed = 100,
        NoAccessToInstallPath = 101,
        InvalidServiceLogon = 102,

        GenericMsiError = 200,

        PrinterError = 300,

        // Use this reason only when absolutely necessary. This is a fallback reason that should not be
        // used if a more precise reason is available.
        Unknown = 99999
    }
}
