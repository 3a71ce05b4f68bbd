/*
 * Finds the installed product with the Windows Installer related-products lookup on the upgrade
 * code, then reads that product's version.
 */
using taldario.PDFCreator.Setup.Shared;
using System;
using System.Linq;
using WixSharp.CommonTasks;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    /// <summary>
    /// Looks up the installed product by the product's upgrade code.
    /// </summary>
    public class AppSearchWrapper : IAppSearchWrapper
    {
        public Version GetProductVersionFromUpgradeCode()
        {
            var productCode = GetProductCodeFromUpgradeCode();
            // Without a related product, the result is null and no version lookup is made.
            return productCode == null ? null : AppSearch.GetProductVersion(productCode);
        }

        public string GetProductCodeFromUpgradeCode()
        {
            // Only the first related product is used when several share the upgrade code.
            return AppSearch.GetRelatedProducts(ProjectConstants.UpgradeCode).FirstOrDefault();
        }
    }
}
