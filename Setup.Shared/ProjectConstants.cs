/*
 * Holds the registry path of the user's settings and the product's upgrade code.
 */
namespace taldario.PDFCreator.Setup.Shared
{
    public static class ProjectConstants
    {
        public const string RegistrySettingsPath = @"SOFTWARE\taldario\PDFCreator";
        public const string UpgradeCode = "{A3C9E2B4-7D15-4F6A-8B20-1E4D9C7F3B52}";
    }
}
