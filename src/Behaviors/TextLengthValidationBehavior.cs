/*
 * When HasError turns true on a TextBox, this attached property stores the current tool tip,
 * paints the border red and binds the tool tip to the box's own Tag. When HasError turns false, it
 * clears the border and puts the stored tool tip back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace taldario.PDFCreator.Setup.GUI.Behaviors
{
    /// <summary>
    /// HasError marks the text box red and shows its Tag as the tool tip instead of its own.
    /// </summary>
    public static class TextLengthValidationBehavior
    {
        public static readonly DependencyProperty HasErrorProperty = DependencyProperty.RegisterAttached(
            "HasError", typeof(bool), typeof(TextLengthValidationBehavior), new PropertyMetadata(false, OnHasErrorChanged));

        /// <summary>
        /// Private per-box slot that holds the tool tip in effect before the error, so the tool tip
        /// can be restored.
        /// </summary>
        private static readonly DependencyProperty ToolTipWithoutErrorProperty = DependencyProperty.RegisterAttached(
            "ToolTipWithoutError", typeof(object), typeof(TextLengthValidationBehavior));

        public static bool GetHasError(DependencyObject element)
        {
            return (bool)element.GetValue(HasErrorProperty);
        }

        public static void SetHasError(DependencyObject element, bool value)
        {
            element.SetValue(HasErrorProperty, value);
        }

        private static void OnHasErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if HasError is attached to anything other than a TextBox.
            var textBox = (TextBox)d;
            if ((bool)e.NewValue)
            {
                // This must be read before the binding below replaces ToolTip, or the previous
                // tool tip would be lost.
                textBox.SetValue(ToolTipWithoutErrorProperty, textBox.ToolTip);
                textBox.BorderBrush = Brushes.Red;
                textBox.SetBinding(FrameworkElement.ToolTipProperty, new Binding(nameof(FrameworkElement.Tag)) { RelativeSource = RelativeSource.Self });
            }
            else
            {
                // ClearValue returns the border to its style or default brush instead of fixing a
                // new colour.
                textBox.ClearValue(Control.BorderBrushProperty);
                // Assigning ToolTip directly also removes the binding to Tag set above.
                textBox.ToolTip = textBox.GetValue(ToolTipWithoutErrorProperty);
            }
        }
    }
}
