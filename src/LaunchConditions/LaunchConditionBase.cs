/*
 * A base class for launch conditions that gives each subclass a LaunchConditionTranslation,
 * created once in the constructor. Subclasses implement CheckCondition and return an ExitReason.
 */
using taldario.PDFCreator.Setup.GUI.Translations;
using Translatable;

namespace taldario.PDFCreator.Setup.GUI.LaunchConditions
{
    public abstract class LaunchConditionBase : ILaunchCondition
    {
        public abstract ExitReason CheckCondition(bool isInteractive);

        protected LaunchConditionBase(ITranslationFactory translationFactory)
        {
            Translation = translationFactory.CreateTranslation<LaunchConditionTranslation>();
        }

        protected LaunchConditionTranslation Translation { get; set; }
    }
}
