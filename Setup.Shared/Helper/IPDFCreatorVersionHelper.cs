using System;

namespace taldario.PDFCreator.Setup.Shared.Helper
{
    public interface IPDFCreatorVersionHelper
    {
        /// <summary>
        /// major.minor.build, comparable with the package's ProductVersion.
        /// </summary>
        Version GetApplicationVersion();

        /// <summary>
        /// Example: "1.2.3 (Build 45)".
        /// </summary>
        string FormatWithBuildNumber();
    }
}
