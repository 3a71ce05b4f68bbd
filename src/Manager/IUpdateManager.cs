/*
 * Contract for an asynchronous, token-cancellable check that may also install an available update.
 */
using taldario.PDFCreator.Setup.GUI.Workflow;
using System.Threading;
using System.Threading.Tasks;

namespace taldario.PDFCreator.Setup.GUI.Manager
{
    public interface IUpdateManager
    {
        /// <returns>True if user cancelled the update</returns>
        Task<bool> CheckAndMaybeInstallUpdate(CancellationToken cancellationToken);
    }
}
