// Replacement for the Translatable library: translations are ITranslatable classes whose
// property defaults are the English texts. No catalogues ship, so the factory makes each
// translation with those defaults.
using System;

namespace Translatable
{
    public interface ITranslatable
    {
    }

    public interface ITranslationFactory
    {
        event EventHandler TranslationChanged;

        T CreateTranslation<T>() where T : ITranslatable, new();

        T UpdateOrCreateTranslation<T>(T translation) where T : ITranslatable, new();
    }

    public class TranslationFactory : ITranslationFactory
    {
        // Raised when the language changes; with English only, it never does.
#pragma warning disable CS0067
        public event EventHandler TranslationChanged;
#pragma warning restore CS0067

        public T CreateTranslation<T>() where T : ITranslatable, new()
        {
            return new T();
        }

        public T UpdateOrCreateTranslation<T>(T translation) where T : ITranslatable, new()
        {
            return translation == null ? CreateTranslation<T>() : translation;
        }
    }
}
