/*
 * Adapts a lazily created GenericSetup to the IWixSharpSetup interface by forwarding its
 * properties and re-raising its three events with the wrapper as sender. Only InitSetup creates
 * the Lazy value. Every property and StartInstall go through GetSetupValue, which throws until
 * InitSetup has run. Each InitSetup call attaches another set of forwarding handlers.
 */
using System;
using WixSharp.UI;

namespace taldario.PDFCreator.Setup.GUI.Helper
{
    public class GenericSetupWrapper : IWixSharpSetup
    {
        private Lazy<GenericSetup> _genericSetup;

        public event EventHandler ActionStarted;
        public event EventHandler ProgressChanged;
        public event EventHandler SetupComplete;

        public bool IsCurrentlyInstalled
        {
            get => GetSetupValue().IsCurrentlyInstalled;
            set => GetSetupValue().IsCurrentlyInstalled = value;
        }

        public string CurrentActionName => GetSetupValue().CurrentActionName;

        public GenericSetupWrapper(Lazy<GenericSetup> genericSetup)
        {
            _genericSetup = genericSetup;
        }

        public int ProgressCurrentPosition => GetSetupValue().ProgressCurrentPosition;
        public string ProductVersion => GetSetupValue().ProductVersion;
        public string LogFile => GetSetupValue().LogFile;
        public int MsiErrorCode => GetSetupValue().MsiErrorCode;
        public int ProgressTotal => GetSetupValue().ProgressTotal;

        public void StartInstall(string msiParams)
        {
            GetSetupValue().StartInstall(msiParams);
        }

        /// <summary>
        /// IsValueCreated is checked instead of reading Value, so a property read never triggers
        /// creation of the setup as a side effect.
        /// </summary>
        private GenericSetup GetSetupValue()
        {
            if (!_genericSetup.IsValueCreated)
                throw new InvalidOperationException("Call InitSetup before accessing properties!");
            return _genericSetup.Value;
        }

        /// <summary>
        /// Reading Value here creates the setup, which unlocks GetSetupValue for all later calls.
        /// </summary>
        public void InitSetup()
        {
            var setup = _genericSetup.Value;
            setup.ActionStarted += (sender, a) => { ActionStarted?.Invoke(this, a); };

            setup.ProgressChanged += (sender, a) => { ProgressChanged?.Invoke(this, a); };

            // The inner event carries no arguments, so the wrapper raises it with EventArgs.Empty.
            setup.SetupComplete += () => { SetupComplete?.Invoke(this, EventArgs.Empty); };
        }
    }
}
