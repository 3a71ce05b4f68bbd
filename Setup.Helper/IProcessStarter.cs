using System.Diagnostics;

namespace taldario.PDFCreator.Setup.Helper
{
    public interface IProcessStarter
    {
        Process StartWithSameElevation(ProcessStartInfo startInfo);

        Process StartWithSameElevation(string exe, string arguments);

        /// <summary>
        /// Opens a program, file or url as the desktop user, without the setup's elevation.
        /// </summary>
        void StartUnelevated(string path);
    }
}
