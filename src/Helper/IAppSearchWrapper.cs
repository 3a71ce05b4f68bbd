using System;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    /// <summary>
    /// Wraps around the static AppSearch class to ease unit tests, because
    /// AppSearch cannot be instantiated
    /// </summary>
    public interface IAppSearchWrapper
    {
        /// <summary>
        /// Neither lookup takes a parameter, so the upgrade code comes from the implementation.
        /// </summary>
        Version GetProductVersionFromUpgradeCode();

        string GetProductCodeFromUpgradeCode();
    }
}
