// Replacement for SystemInterface/SystemWrapper: IFile with the member its callers use, and
// FileWrap over System.IO.File.
namespace SystemInterface.IO
{
    public interface IFile
    {
        void Copy(string sourceFileName, string destFileName, bool overwrite);
    }
}

namespace SystemWrapper.IO
{
    public class FileWrap : SystemInterface.IO.IFile
    {
        public void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            System.IO.File.Copy(sourceFileName, destFileName, overwrite);
        }
    }
}
