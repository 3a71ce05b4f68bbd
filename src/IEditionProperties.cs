namespace taldario.PDFCreator.Setup.GUI
{
    /// <summary>
    /// Read-only traits of an edition: its name, product and key identifiers, update info location,
    /// and flags for offered extras, proxy settings, printer install and silent domain setup.
    /// </summary>
    public interface IEditionProperties
    {
        string EditionName { get; }
        int InstallCheckProductID { get; }
        string PrioritySupportKey { get; }
        bool OfferPdfArchitect { get; }
        bool OfferHotFolder { get; }
        bool OfferImages2Pdf { get; }
        bool ShowProxyConfig { get; }
        string UpdateInfoUrl { get; }
        string UpdateInfoUrlSectionname { get; }
        bool InstallPrinter { get; }
        bool AllowSilentInDomain { get; }
    }
}
