/*
 * Creates the starting user input and trims it to the edition. GenerateDefaultUserInput fills
 * defaults from the edition and the default install path. ApplyRestrictions can later only switch
 * components off, never on.
 */
using taldario.PDFCreator.Setup.GUI.Workflow;
using System.Globalization;

namespace taldario.PDFCreator.Setup.GUI
{
    public class UserInputHelper : IUserInputHelper
    {
        private readonly IEditionProperties _editionProperties;
        private readonly IDefaultInstallPathProvider _defaultInstallPathProvider;

        public UserInputHelper(IEditionProperties editionProperties, IDefaultInstallPathProvider defaultInstallPathProvider)
        {
            _editionProperties = editionProperties;
            _defaultInstallPathProvider = defaultInstallPathProvider;
        }

        public UserInput GenerateDefaultUserInput()
        {
            return new UserInput
            {
                InstallDirectory = _defaultInstallPathProvider.GetPath(),
                LanguageIso2LetterCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName,
                DesktopShortcutIsSelected = true,
                HotFolderIsSelected = _editionProperties.OfferHotFolder,
                Images2PdfIsSelected = _editionProperties.OfferImages2Pdf
            };
        }

        /// <summary>
        /// Deselects the components that the edition does not offer, whatever selected them.
        /// </summary>
        public void ApplyRestrictions(UserInput userInput)
        {
            // &= keeps a selection only where the edition offers it: true with an unoffered
            // component gives false, and false stays false even when offered.
            userInput.PdfArchitectIsSelected &= _editionProperties.OfferPdfArchitect;
            userInput.HotFolderIsSelected &= _editionProperties.OfferHotFolder;
            userInput.Images2PdfIsSelected &= _editionProperties.OfferImages2Pdf;
        }
    }
}
