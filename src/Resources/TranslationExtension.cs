/*
 * Supplies translated setup texts to XAML. Each time a value is requested, the markup extension
 * creates a SetupResourcesTranslation through the static factory and reads the property named by
 * Key through reflection.
 */
using System;
using System.Windows.Markup;
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.Resources
{
    public class SetupResourcesTranslation : ITranslatable
    {
        public string FillLicenseData { get; private set; } = "Please fill in your license data.";
        public string LicenseKey { get; private set; } = "License key:";
        public string LicenseHelpText { get; private set; } = "You find the license key in the e-mail that you received with your purchase.";
        public string InstallingUpdate { get; private set; } = "Downloading the setup update…";
    }

    /// <summary>
    /// {Resources:Translation Key} gives the text of that property of SetupResourcesTranslation.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class TranslationExtension : MarkupExtension
    {
        /// <summary>
        /// Static and settable, so every use in XAML shares one factory, which can be replaced
        /// before views are built.
        /// </summary>
        public static ITranslationFactory TranslationFactory { get; set; } = new TranslationFactory();

        public TranslationExtension(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var translation = TranslationFactory.CreateTranslation<SetupResourcesTranslation>();
            // An unknown key, or a property whose value is null, yields the key itself. For
            // example, "LicenseKey" gives the current text for the license label, while a misspelt
            // key shows its own name.
            return typeof(SetupResourcesTranslation).GetProperty(Key)?.GetValue(translation) ?? Key;
        }
    }
}
