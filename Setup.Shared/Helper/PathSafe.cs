/*
 * Static wrapper that passes both paths unchanged to Path.Combine.
 */
using System.IO;

namespace taldario.PDFCreator.Setup.Shared.Helper
{
    public static class PathSafe
    {
        public static string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }
    }
}
