using System;
using Translatable;

namespace taldario.PDFCreator.Setup.Helper.Translations
{
    public interface ITranslationUpdater
    {
        /// <summary>
        /// Hands a translation to setTranslation now and again each time the language changes.
        /// </summary>
        void RegisterAndSetTranslation<T>(Action<T> setTranslation) where T : ITranslatable, new();
    }
}
