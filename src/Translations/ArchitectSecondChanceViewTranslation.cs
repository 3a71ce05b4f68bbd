/*
 * Texts of the view that offers the optional add-on once more, letting the user install it or
 * continue without it.
 */
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.Translations
{
    public class ArchitectSecondChanceViewTranslation : ITranslatable
    {
        public string ArchitectOffer { get; private set; } = "Edit, convert and merge your PDF files with PDF Architect. Would you like to install it together with PDFCreator?";
        public string ContinueWithArchitect { get; private set; } = "Install with PDF Architect";
        public string ContinueWithoutArchitect { get; private set; } = "Continue without PDF Architect";
    }
}
