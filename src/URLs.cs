/*
 * Collects the web addresses that setup links to as compile-time string constants, covering
 * forums, knowledge base, legal pages, shop, offline activation, support, banner list and edition
 * information.
 */
namespace taldario.PDFCreator.Setup.GUI
{
    public static class URLs
    {
        /// <summary>
        /// Being const, each value is copied into referencing assemblies when they compile, so
        /// changing an address here only takes effect in code that is rebuilt.
        /// </summary>
        public const string Forums = "https://go.vendor.example/forums";
        public const string KnowledgeBaseUrl = "https://go.vendor.example/knowledgebase";
        public const string LicenseAgreementUrl = "https://go.vendor.example/license-agreement";
        public const string OfflineActivationUrl = "https://go.vendor.example/pdfcreator/offline-activation";
        public const string TaldarioWebsiteUrl = "https://www.vendor.example";
        public const string BusinessHintUrl = "https://go.vendor.example/pdfcreator/setup/premium-hint";
        public const string PrioritySupport = "https://go.vendor.example/priority-support";
        public const string PrivacyPolicyUrl = "https://go.vendor.example/privacy-policy";
        public const string ShopUrl = "https://go.vendor.example/pdfcreator/setup/shop";
        public const string BannersListUrl = "https://go.vendor.example/pdfcreator/banners/v1";
        public const string PDFCreatorOnline = "https://go.vendor.example/pdfcreator/setup/pdfcreator-online";
        public const string TerminalServerInfoUrl = "https://go.vendor.example/pdfcreator/setup/terminal-server-info";
    }
}
