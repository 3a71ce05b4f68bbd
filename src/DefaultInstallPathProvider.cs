/*
 * Proposes a PDFCreator folder inside the Program Files folder that matches the running process's
 * bitness.
 */
using System;
using System.IO;

namespace taldario.PDFCreator.Setup.GUI
{
    public class DefaultInstallPathProvider : IDefaultInstallPathProvider
    {
        public string GetPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "PDFCreator");
        }
    }
}
