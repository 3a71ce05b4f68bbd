using Microsoft.Win32;

namespace taldario.PDFCreator.Setup.Shared.Helper
{
    /// <summary>
    /// A server Windows (ProductType other than WinNT) in application mode of the Remote Desktop
    /// Services (TSAppCompat = 1) is a terminal server.
    /// </summary>
    public class TerminalServerDetection : ITerminalServerDetection
    {
        private const string ControlKey = @"SYSTEM\CurrentControlSet\Control\";

        public bool IsTerminalServer()
        {
            var productType = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + ControlKey + "ProductOptions", "ProductType", null) as string;
            var tsAppCompat = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + ControlKey + "Terminal Server", "TSAppCompat", null);
            return productType != "WinNT" && tsAppCompat is int appCompat && appCompat == 1;
        }
    }
}
