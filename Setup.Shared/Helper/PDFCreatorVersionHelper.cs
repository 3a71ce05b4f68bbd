using System;

namespace taldario.PDFCreator.Setup.Shared.Helper
{
    /// <summary>
    /// All setup assemblies share one version, so this assembly's version is the setup's.
    /// </summary>
    public class PDFCreatorVersionHelper : IPDFCreatorVersionHelper
    {
        private readonly Version _version = typeof(PDFCreatorVersionHelper).Assembly.GetName().Version;

        public Version GetApplicationVersion()
        {
            return new Version(_version.Major, _version.Minor, _version.Build);
        }

        public string FormatWithBuildNumber()
        {
            return $"{GetApplicationVersion()} (Build {_version.Revision})";
        }
    }
}
