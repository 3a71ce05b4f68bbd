// Stand-in for WixSharp's AppSearch: finds the products that the GenericSetup stand-in recorded
// under the Uninstall key.
using Microsoft.Win32;
using System;
using System.Linq;
using WixSharp.UI;

namespace WixSharp.CommonTasks
{
    public static class AppSearch
    {
        /// <summary>
        /// Reads the registry's Uninstall entries, whereas WixSharp's AppSearch asks Windows
        /// Installer for the related products.
        /// </summary>
        public static string[] GetRelatedProducts(string upgradeCode)
        {
            using (var uninstall = Registry.LocalMachine.OpenSubKey(GenericSetup.UninstallKey))
            {
                if (uninstall == null)
                    return new string[0];
                return uninstall.GetSubKeyNames().Where(productCode =>
                {
                    using (var product = uninstall.OpenSubKey(productCode))
                        return string.Equals(product?.GetValue("UpgradeCode") as string, upgradeCode, StringComparison.OrdinalIgnoreCase);
                }).ToArray();
            }
        }

        public static Version GetProductVersion(string productCode)
        {
            using (var product = Registry.LocalMachine.OpenSubKey(GenericSetup.UninstallKey + "\\" + productCode))
                return Version.TryParse(product?.GetValue("DisplayVersion") as string, out var version) ? version : null;
        }
    }
}
