/*
 * Applies command-line arguments to a UserInput. Each argument loses its leading slashes and is
 * split at the first equals sign, and the name part selects a setter from a case-insensitive
 * table. Unknown names are only logged. Arguments are applied in order, so when two write the same
 * field the later one wins. For example, /NoIcons followed by /Components=DESKTOP_SHORTCUT ends
 * with the shortcut selected.
 */
using NLog;
using taldario.PDFCreator.Setup.GUI.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace taldario.PDFCreator.Setup.GUI
{
    /// <summary>
    /// Reads arguments of the form /Name=Value or /Name; names are case-insensitive and values
    /// may be quoted.
    /// </summary>
    public class CommandLineHelper : ICommandLineHelper
    {
        /// <summary>
        /// LicenseKey and PDFCreatorLicenseKey write the same field. NoIcons, Silent and VerySilent
        /// ignore their value and only set a flag.
        /// </summary>
        private static readonly Dictionary<string, Action<UserInput, string>> Parameters =
            new Dictionary<string, Action<UserInput, string>>(StringComparer.OrdinalIgnoreCase)
            {
                [CommandLineParameters.Lang] = (userInput, value) => userInput.LanguageIso2LetterCode = value,
                [CommandLineParameters.LicenseKey] = (userInput, value) => userInput.LicenseKey = value,
                [CommandLineParameters.PDFCreatorLicenseKey] = (userInput, value) => userInput.LicenseKey = value,
                [CommandLineParameters.NoIcons] = (userInput, value) => userInput.DesktopShortcutIsSelected = false,
                [CommandLineParameters.ProxyName] = (userInput, value) => userInput.ProxySettings.ProxyAddress = value,
                [CommandLineParameters.ProxyUsername] = (userInput, value) => userInput.ProxySettings.ProxyUsername = value,
                [CommandLineParameters.ProxyPassword] = (userInput, value) => userInput.ProxySettings.ProxyPassword = value,
                [CommandLineParameters.Dir] = (userInput, value) => userInput.InstallDirectory = value,
                [CommandLineParameters.Silent] = (userInput, value) => userInput.Silent = true,
                [CommandLineParameters.VerySilent] = (userInput, value) => userInput.VerySilent = true,
                [CommandLineParameters.Components] = SelectComponents,
                [CommandLineParameters.ServiceUsername] = (userInput, value) => userInput.ServiceUsername = value,
                [CommandLineParameters.ServicePassword] = (userInput, value) => userInput.ServicePassword = value,
            };

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public void Evaluate(UserInput userInput, string[] commandlineArgs)
        {
            foreach (var arg in commandlineArgs)
            {
                // Example: /Dir="C:\a=b" splits into Dir and "C:\a=b", because the limit of two
                // keeps later equals signs in the value; the quotes are trimmed next. /Silent has
                // no equals sign and gets an empty value.
                var parts = arg.TrimStart('/').Split(new[] { '=' }, 2);
                if (Parameters.TryGetValue(parts[0], out var apply))
                    apply(userInput, parts.Length > 1 ? parts[1].Trim('"') : "");
                else
                    _logger.Warn("Unknown command-line parameter: {0}", arg);
            }
        }

        /// <summary>
        /// Selects exactly the listed components, e.g. "HOTFOLDER,DESKTOP_SHORTCUT".
        /// </summary>
        private static void SelectComponents(UserInput userInput, string components)
        {
            // Entries are trimmed and upper-cased, so " hotfolder , images2pdf" selects those two
            // and deselects the other two. An empty value deselects all four, and unknown entries
            // are ignored.
            var selected = components.Split(',').Select(c => c.Trim().ToUpperInvariant()).ToList();
            userInput.HotFolderIsSelected = selected.Contains("HOTFOLDER");
            userInput.Images2PdfIsSelected = selected.Contains("IMAGES2PDF");
            userInput.DesktopShortcutIsSelected = selected.Contains("DESKTOP_SHORTCUT");
            userInput.PdfArchitectIsSelected = selected.Contains("PDFARCHITECT");
        }
    }
}
