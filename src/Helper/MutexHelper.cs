/*
 * Tests for a named mutex by trying to open it, and waits asynchronously until it is gone by
 * testing again every 500 milliseconds.
 */
using System.Threading;
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public class MutexHelper : IMutexHelper
    {
        private const int PollIntervalMilliseconds = 500;

        public bool Exists(string mutexName)
        {
            if (!Mutex.TryOpenExisting(mutexName, out var mutex))
                return false;
            // The handle is closed at once, so the test itself does not keep the mutex alive.
            mutex.Dispose();
            return true;
        }

        public async Task WaitForMutex(string mutexName)
        {
            while (Exists(mutexName))
                await Task.Delay(PollIntervalMilliseconds);
        }
    }
}
