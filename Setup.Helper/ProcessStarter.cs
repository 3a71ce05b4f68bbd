using System.Diagnostics;

namespace taldario.PDFCreator.Setup.Helper
{
    public class ProcessStarter : IProcessStarter
    {
        public Process StartWithSameElevation(ProcessStartInfo startInfo)
        {
            return Process.Start(startInfo);
        }

        public Process StartWithSameElevation(string exe, string arguments)
        {
            return Process.Start(exe, arguments);
        }

        /// <summary>
        /// The shell runs unelevated, so what it opens runs unelevated as well.
        /// </summary>
        public void StartUnelevated(string path)
        {
            Process.Start("explorer.exe", "\"" + path + "\"");
        }
    }
}
