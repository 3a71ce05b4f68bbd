using Microsoft.Win32;

// Stand-in for PrinterHelper.exe and the printer spooler: keeps each printer as a registry key
// under Print\Printers with Port = pdfcmon. Exit 0, or 1 on bad arguments.
namespace Stubs.PrinterHelper
{
    public static class Program
    {
        private const string PrintersKey = @"SYSTEM\CurrentControlSet\Control\Print\Printers";

        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "/AddPrinter")
                return AddPrinter(args[1]);

            if (args.Length == 3 && args[0] == "--updateprinter" && args[1] == "--portapplication")
                return 0;

            if (args.Length == 4 && (args[0] == "--installprinter" || args[0] == "--repairprinter")
                && args[2] == "--portapplication")
                return AddPrinter(args[1]);

            return 1;
        }

        private static int AddPrinter(string name)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(PrintersKey + "\\" + name))
                key.SetValue("Port", "pdfcmon");
            return 0;
        }
    }
}
