/*
 * Checks that UpdateManager.CheckAndMaybeInstallUpdate returns false and starts no process when no
 * newer version is available. Check builds the manager from a mocked edition whose update address
 * and section name the test chooses. One test points that address at a port with no listener, and
 * the other serves an INI body from a local HttpListener.
 */
using Moq;
using taldario.PDFCreator.Setup.GUI;
using taldario.PDFCreator.Setup.GUI.Manager;
using taldario.PDFCreator.Setup.Helper;
using taldario.PDFCreator.Setup.Shared.Helper;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Setup.Tests
{
    public class UpdateManagerTests
    {
        private static int FreePort()
        {
            // Binding port 0 lets the system pick an unused port; reading it and stopping the
            // listener leaves a port number with nothing listening on it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Task<bool> Check(string url, Mock<IProcessStarter> processStarter)
        {
            var edition = new Mock<IEditionProperties>();
            edition.Setup(e => e.UpdateInfoUrl).Returns(url);
            edition.Setup(e => e.UpdateInfoUrlSectionname).Returns("PDFCreator");
            return new UpdateManager(edition.Object, new PDFCreatorVersionHelper(), processStarter.Object)
                .CheckAndMaybeInstallUpdate(CancellationToken.None);
        }

        [Fact]
        public async Task UnreachableUpdateServer_GivesFalse()
        {
            var processStarter = new Mock<IProcessStarter>();
            Assert.False(await Check($"http://127.0.0.1:{FreePort()}/update.ini", processStarter));
            processStarter.VerifyNoOtherCalls();
        }

        [Fact]
        public async Task VersionThatIsNotNewer_GivesFalse()
        {
            var url = $"http://127.0.0.1:{FreePort()}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var serve = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                // The first section offers 99.0.0, but the test expects only the section named by
                // UpdateInfoUrlSectionname to count, and its 5.1.0 is not newer than the running
                // version.
                var body = Encoding.UTF8.GetBytes("[Other]\nVersion=99.0.0\n[PDFCreator]\nVersion=5.1.0\nDownloadUrl=http://127.0.0.1/setup.exe\n");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            var processStarter = new Mock<IProcessStarter>();

            Assert.False(await Check(url, processStarter));
            // The server task is awaited, so a failure while writing the response surfaces in this
            // test.
            await serve;
            listener.Stop();
            processStarter.VerifyNoOtherCalls();
        }
    }
}
