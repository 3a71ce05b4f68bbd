using taldario.Obsidian;

namespace taldario.PDFCreator.Setup.GUI.Interactions
{
    /// <summary>
    /// A message box request; the invoker writes the user's answer into Response.
    /// </summary>
    public class MessageInteraction : IInteraction
    {
        public MessageInteraction(string text, MessageOptions options, MessageIcon icon)
        {
            Text = text;
            Options = options;
            Icon = icon;
        }

        public string Text { get; }
        public MessageOptions Options { get; }
        public MessageIcon Icon { get; }
        public MessageResponse Response { get; set; }
    }
}
