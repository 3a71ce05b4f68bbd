/*
 * Base for view models whose Translation is set during construction and replaced on each language
 * change. Every replacement raises PropertyChanged, so bound views show the new texts.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Translatable;

namespace taldario.PDFCreator.Setup.Helper.Translations
{
    /// <summary>
    /// View model base whose Translation follows the current language.
    /// </summary>
    public abstract class TranslatableViewModelBase<T> : INotifyPropertyChanged where T : ITranslatable, new()
    {
        private T _translation;

        protected TranslatableViewModelBase(ITranslationUpdater translationUpdater)
        {
            // The updater calls this setter at once, so Translation is already set when a derived
            // constructor body runs.
            translationUpdater.RegisterAndSetTranslation<T>(translation => Translation = translation);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Translation
        {
            get => _translation;
            private set => SetProperty(ref _translation, value);
        }

        /// <summary>
        /// Assigns and notifies even when the value is unchanged; propertyName defaults to the name
        /// of the calling property.
        /// </summary>
        protected void SetProperty<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            RaisePropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
