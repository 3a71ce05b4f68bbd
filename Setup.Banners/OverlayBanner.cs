namespace taldario.PDFCreator.Setup.Banners
{
    /// <summary>
    /// A banner that is its own program, shown over the setup window.
    /// </summary>
    public class OverlayBanner : IBanner
    {
        public OverlayBanner(string exePath, string arguments)
        {
            ExePath = exePath;
            Arguments = arguments;
        }

        public string ExePath { get; }
        public string Arguments { get; }
    }
}
