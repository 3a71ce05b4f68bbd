namespace taldario.PDFCreator.Setup.GUI.ViewModels
{
    /// <summary>
    /// Values handed on to the PDF Architect installer as extra command-line arguments.
    /// </summary>
    public class PdfArchitectParameters
    {
        public string Arguments { get; set; } = "";
    }
}
