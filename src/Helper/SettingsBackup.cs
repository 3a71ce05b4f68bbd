/*
 * Copies the current user's settings key, with its values and subkeys at every depth, into an
 * in-memory tree, and later writes the tree back under the same path. StoreSettings must run
 * before RestoreSettings on the same instance, because the tree lives only in this object.
 */
using Microsoft.Win32;
using taldario.PDFCreator.Setup.Shared;
using System.Collections.Generic;
using System.Linq;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    /// <summary>
    /// Keeps the user's settings tree in memory while the package is installed and writes it back
    /// afterwards.
    /// </summary>
    public class SettingsBackup : ISettingsBackup
    {
        private RegistryTree _backup;

        public void StoreSettings()
        {
            // A missing key stores null, so a later restore does nothing instead of creating an
            // empty key.
            using (var key = Registry.CurrentUser.OpenSubKey(ProjectConstants.RegistrySettingsPath))
                _backup = key == null ? null : RegistryTree.Read(key);
        }

        public void RestoreSettings()
        {
            if (_backup == null)
                return;
            // CreateSubKey opens or creates the key. Stored values are overwritten, and values or
            // subkeys that are not in the backup remain.
            using (var key = Registry.CurrentUser.CreateSubKey(ProjectConstants.RegistrySettingsPath))
                _backup.Write(key);
        }

        private class RegistryTree
        {
            private readonly List<(string Name, object Value, RegistryValueKind Kind)> _values = new List<(string, object, RegistryValueKind)>();
            private readonly Dictionary<string, RegistryTree> _subKeys = new Dictionary<string, RegistryTree>();

            public static RegistryTree Read(RegistryKey key)
            {
                var tree = new RegistryTree();
                // DoNotExpandEnvironmentNames keeps expandable strings as written, and each
                // value's kind is recorded, so values are written back with their original type
                // and text.
                tree._values.AddRange(key.GetValueNames().Select(name =>
                    (name, key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), key.GetValueKind(name))));
                // Subkeys are copied depth-first, and each opened handle is disposed once its
                // subtree is read.
                foreach (var name in key.GetSubKeyNames())
                    using (var subKey = key.OpenSubKey(name))
                        tree._subKeys[name] = Read(subKey);
                return tree;
            }

            public void Write(RegistryKey key)
            {
                // Values of a key are written before its subkeys are recreated.
                foreach (var (name, value, kind) in _values)
                    key.SetValue(name, value, kind);
                foreach (var subKey in _subKeys)
                    using (var target = key.CreateSubKey(subKey.Key))
                        subKey.Value.Write(target);
            }
        }
    }
}
