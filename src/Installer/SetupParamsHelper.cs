/*
 * Builds the MSI property string for the installer from the user's choices. Fixed properties are
 * set first, and optional ones are added only when their input is non-empty. Every value is then
 * written as KEY="value", with embedded quotes doubled.
 */
using taldario.PDFCreator.Setup.GUI.Workflow;
using System.Collections.Generic;
using System.Linq;

namespace taldario.PDFCreator.Setup.GUI.Installer
{
    public class SetupParamsHelper : ISetupParamsHelper
    {
        public string GetSetupArgs(UserInput userInput)
        {
            var parameters = new Dictionary<string, string>();

            #region There are no user input changes to this setup parameters => no customization here

            parameters["ADDLOCAL"] = BuildSetupComponentsString(userInput);
            parameters["LICENSEKEY"] = userInput.LicenseKey;
            parameters["NOINSTALLCHECK"] = "1";
            // ReallySuppress is the standard MSI value that prevents the package from restarting
            // the machine itself.
            parameters["Reboot"] = "ReallySuppress";

            #endregion There are no user input changes to this setup parameters => no customization here

            #region The user can change the item through the setup GUI

            if (!string.IsNullOrEmpty(userInput.InstallDirectory))
                parameters["INSTALLDIR"] = userInput.InstallDirectory;
            if (!string.IsNullOrEmpty(userInput.ServiceUsername))
                parameters["SERVICEUSERNAME"] = userInput.ServiceUsername;
            // A service password is passed only together with a service user name. On its own it
            // is dropped.
            if (!string.IsNullOrEmpty(userInput.ServiceUsername) && !string.IsNullOrEmpty(userInput.ServicePassword))
                parameters["SERVICEPASSWORD"] = userInput.ServicePassword;
            if (!string.IsNullOrEmpty(userInput.ProxySettings.ProxyAddress))
            {
                parameters["PROXYNAME"] = userInput.ProxySettings.ProxyAddress;
                // Proxy credentials require both a proxy address and a proxy user name. The
                // password is then written even when it is empty or null, which gives
                // PROXYPASSWORD="".
                if (!string.IsNullOrEmpty(userInput.ProxySettings.ProxyUsername))
                {
                    parameters["PROXYUSERNAME"] = userInput.ProxySettings.ProxyUsername;
                    parameters["PROXYPASSWORD"] = userInput.ProxySettings.ProxyPassword;
                }
            }
            if (userInput.UsesOfflineActivation)
                parameters["DISABLE_LICENSING_SERVICE"] = "1";

            #endregion The user can change the item through the setup GUI

            // Embedded quotes are doubled and a null value becomes an empty quoted string. For
            // example, a value a"b gives KEY="a""b", and a null license key gives LICENSEKEY="".
            var quotedParameters = parameters.Select(p => p.Key + "=\"" + p.Value?.Replace("\"", "\"\"") + "\"");

            return string.Join(" ", quotedParameters);
        }

        /// <summary>
        /// MAINPROGRAM is always included, and each shortcut component is added only when both its
        /// feature and the desktop shortcut are selected. For example, hot folder plus desktop
        /// shortcut gives MAINPROGRAM,HOTFOLDER,DESKTOP_SHORTCUT,HOTFOLDER_DESKTOP_SHORTCUT.
        /// </summary>
        private static string BuildSetupComponentsString(UserInput userInput)
        {
            return "MAINPROGRAM" +
                   (userInput.HotFolderIsSelected ? ",HOTFOLDER" : "") +
                   (userInput.Images2PdfIsSelected ? ",IMAGES2PDF" : "") +
                   (userInput.DesktopShortcutIsSelected ? ",DESKTOP_SHORTCUT" : "") +
                   (userInput.HotFolderIsSelected && userInput.DesktopShortcutIsSelected ? ",HOTFOLDER_DESKTOP_SHORTCUT" : "") +
                   (userInput.Images2PdfIsSelected && userInput.DesktopShortcutIsSelected ? ",IMAGES2PDF_DESKTOP_SHORTCUT" : "");
        }
    }
}
