// Stand-in for the PDF Architect installer, which this machine cannot run: it accepts any
// arguments and exits 0.
namespace Stubs.ArchitectSetup
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
