/*
 * Turns interactions into WPF message boxes. Only MessageInteraction is handled: its options
 * choose the buttons and its icon the image, and the clicked result is mapped back into Response.
 * Callers read Response after Invoke returns, since MessageBox.Show blocks until the box is
 * closed.
 */
using taldario.Obsidian;
using System.Windows;

namespace taldario.PDFCreator.Setup.GUI.Interactions
{
    /// <summary>
    /// Shows a MessageInteraction as a message box. Pairs the box lacks (Retry, Yes or More info
    /// with Cancel) are offered as OK and Cancel.
    /// </summary>
    public class InteractionInvoker : IInteractionInvoker
    {
        public void Invoke(IInteraction interaction)
        {
            // Other interaction types are ignored, and their Response is left untouched.
            if (interaction is MessageInteraction messageInteraction)
                ShowMessage(messageInteraction);
        }

        private static void ShowMessage(MessageInteraction interaction)
        {
            // The caption is fixed, and the text is shown as given.
            var result = MessageBox.Show(interaction.Text, "PDFCreator Setup", ToButton(interaction.Options), ToImage(interaction.Icon));
            interaction.Response = ToResponse(result, interaction.Options);
        }

        private static MessageBoxButton ToButton(MessageOptions options)
        {
            switch (options)
            {
                case MessageOptions.OK: return MessageBoxButton.OK;
                case MessageOptions.YesNo: return MessageBoxButton.YesNo;
                case MessageOptions.YesNoCancel: return MessageBoxButton.YesNoCancel;
                default: return MessageBoxButton.OKCancel;
            }
        }

        private static MessageBoxImage ToImage(MessageIcon icon)
        {
            switch (icon)
            {
                case MessageIcon.Error: return MessageBoxImage.Error;
                case MessageIcon.Question: return MessageBoxImage.Question;
                case MessageIcon.Info: return MessageBoxImage.Information;
                // Any icon without its own case shows the warning image.
                default: return MessageBoxImage.Warning;
            }
        }

        private static MessageResponse ToResponse(MessageBoxResult result, MessageOptions options)
        {
            switch (result)
            {
                case MessageBoxResult.Yes: return MessageResponse.Yes;
                case MessageBoxResult.No: return MessageResponse.No;
                // Pairs the box lacks come back as OK, so the requested options decide the
                // meaning; for example, OK with RetryCancel becomes Retry.
                case MessageBoxResult.OK when options == MessageOptions.MoreInfoCancel: return MessageResponse.MoreInfo;
                case MessageBoxResult.OK when options == MessageOptions.RetryCancel: return MessageResponse.Retry;
                case MessageBoxResult.OK when options == MessageOptions.YesCancel: return MessageResponse.Yes;
                case MessageBoxResult.OK: return MessageResponse.OK;
                // Cancel and any result not listed above become Cancel.
                default: return MessageResponse.Cancel;
            }
        }
    }
}
