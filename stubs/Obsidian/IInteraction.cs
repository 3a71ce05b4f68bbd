// Replacement for the Obsidian library's interaction types: an interaction is a request to the
// user that an IInteractionInvoker shows and answers in place.
namespace taldario.Obsidian
{
    public interface IInteraction
    {
    }

    public interface IInteractionInvoker
    {
        void Invoke(IInteraction interaction);
    }
}
