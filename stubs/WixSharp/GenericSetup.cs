// Stand-in for WixSharp's GenericSetup over Windows Installer, which this machine lacks. The
// package is a text file of Name=Value lines (ProductCode, ProductVersion, UpgradeCode); an
// install creates INSTALLDIR, logs the parameters and records the product under the Uninstall key.
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace WixSharp.UI
{
    public class GenericSetup
    {
        internal const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const int ErrorInstallFailure = 1603;
        private readonly string _productCode;
        private readonly string _upgradeCode;

        public event EventHandler ActionStarted;
        public event EventHandler ProgressChanged;
        public event Action SetupComplete;

        /// <summary>
        /// Reads the package as Name=Value text, whereas WixSharp's GenericSetup opens an MSI
        /// database. A file missing ProductCode, UpgradeCode or ProductVersion throws
        /// KeyNotFoundException here.
        /// </summary>
        public GenericSetup(string msiFile)
        {
            var package = File.ReadAllLines(msiFile)
                .Select(line => line.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
            _productCode = package["ProductCode"];
            _upgradeCode = package["UpgradeCode"];
            ProductVersion = package["ProductVersion"];
            LogFile = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(msiFile) + "_install.log");
            using (var key = Registry.LocalMachine.OpenSubKey(UninstallKey + "\\" + _productCode))
                IsCurrentlyInstalled = key != null;
        }

        public bool IsCurrentlyInstalled { get; set; }
        public string CurrentActionName { get; private set; }
        public int ProgressCurrentPosition { get; private set; }
        public int ProgressTotal { get; } = 100;
        public string ProductVersion { get; }
        public string LogFile { get; }
        public int MsiErrorCode { get; private set; }

        /// <summary>
        /// Runs in the background, as Windows Installer does, and raises SetupComplete at the end.
        /// </summary>
        public void StartInstall(string msiParams)
        {
            Task.Run(() =>
            {
                MsiErrorCode = Install(ParseProperties(msiParams ?? ""));
                SetupComplete?.Invoke();
            });
        }

        private static ILookup<string, string> ParseProperties(string msiParams)
        {
            // Only NAME="value" pairs are read, with "" turned into one quote. An unquoted pair
            // such as NAME=value is skipped here, though msiexec accepts it.
            return Regex.Matches(msiParams, @"(\w+)=""((?:[^""]|"""")*)""").Cast<Match>()
                .ToLookup(m => m.Groups[1].Value, m => m.Groups[2].Value.Replace("\"\"", "\""));
        }

        private int Install(ILookup<string, string> properties)
        {
            var installDir = properties["INSTALLDIR"].LastOrDefault();
            try
            {
                // Progress jumps to 10, 60 and 100 rather than following Windows Installer's
                // progress messages.
                StartAction("CreateFolders", 10);
                if (installDir != null)
                    Directory.CreateDirectory(installDir);
                File.WriteAllLines(LogFile, properties.Select(p => p.Key + "=" + p.Last()));

                StartAction("WriteRegistryValues", 60);
                using (var key = Registry.LocalMachine.CreateSubKey(UninstallKey + "\\" + _productCode))
                {
                    key.SetValue("DisplayVersion", ProductVersion);
                    key.SetValue("UpgradeCode", _upgradeCode);
                    key.SetValue("InstallLocation", installDir ?? "");
                }
                IsCurrentlyInstalled = true;

                StartAction("InstallFinalize", ProgressTotal);
                return 0;
            }
            catch (Exception)
            {
                return ErrorInstallFailure;
            }
        }

        private void StartAction(string actionName, int progressPosition)
        {
            CurrentActionName = actionName;
            ActionStarted?.Invoke(this, EventArgs.Empty);
            ProgressCurrentPosition = progressPosition;
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
