/*
 * Creates a translation of the requested type and hands it to the caller's setter. It then
 * subscribes to the factory's TranslationChanged event, so each change rebuilds the translation
 * and hands it over again.
 */
using System;
using Translatable;

namespace taldario.PDFCreator.Setup.Helper.Translations
{
    public class TranslationUpdater : ITranslationUpdater
    {
        private readonly ITranslationFactory _translationFactory;

        public TranslationUpdater(ITranslationFactory translationFactory)
        {
            _translationFactory = translationFactory;
        }

        public void RegisterAndSetTranslation<T>(Action<T> setTranslation) where T : ITranslatable, new()
        {
            var translation = _translationFactory.CreateTranslation<T>();
            setTranslation(translation);
            _translationFactory.TranslationChanged += (sender, args) =>
            {
                // The captured local is replaced, so each later change starts from the latest
                // instance, not the first.
                translation = _translationFactory.UpdateOrCreateTranslation(translation);
                setTranslation(translation);
            };
        }
    }
}
