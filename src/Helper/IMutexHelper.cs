/*
 * Contract for checking whether a named mutex exists and waiting on it asynchronously.
 */
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public interface IMutexHelper
    {
        bool Exists(string mutexName);

        Task WaitForMutex(string mutexName);
    }
}
