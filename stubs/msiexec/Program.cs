using Microsoft.Win32;

// Stand-in for Windows Installer's msiexec.exe: handles only "/qn /x{ProductCode}" by removing
// the product record that the GenericSetup stand-in wrote.
namespace Stubs.Msiexec
{
    public static class Program
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        public static int Main(string[] args)
        {
            if (args.Length != 2 || args[0] != "/qn" || !args[1].StartsWith("/x"))
                return 1639; // ERROR_INVALID_COMMAND_LINE

            var productCode = args[1].Substring(2);
            using (var key = Registry.LocalMachine.OpenSubKey(UninstallKey, true))
            {
                if (key?.OpenSubKey(productCode) == null)
                    return 1605; // ERROR_UNKNOWN_PRODUCT
                key.DeleteSubKeyTree(productCode);
            }
            return 0;
        }
    }
}
