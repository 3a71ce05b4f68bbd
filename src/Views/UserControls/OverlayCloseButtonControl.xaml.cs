/*
 * User control that exposes a cancel command and arbitrary framework content as dependency
 * properties, so XAML using the control can bind both. The CLR properties are thin wrappers over
 * GetValue and SetValue.
 */
using taldario.Obsidian;
using System.Windows;
using System.Windows.Controls;

namespace taldario.PDFCreator.Setup.GUI.Views.UserControls
{
    /// <summary>
    ///     Interaktionslogik für OverlayCloseButtonControl.xaml
    /// </summary>
    public partial class OverlayCloseButtonControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is null and there is no change callback.
        /// </summary>
        public static readonly DependencyProperty CancelCommandProperty =
            DependencyProperty.Register("CancelCommand", typeof(DelegateCommand), typeof(OverlayCloseButtonControl));

        public static readonly DependencyProperty ControlContentProperty =
            DependencyProperty.Register("ControlContent", typeof(FrameworkElement), typeof(OverlayCloseButtonControl));

        public OverlayCloseButtonControl()
        {
            InitializeComponent();
        }

        public DelegateCommand CancelCommand
        {
            // WPF bindings and styles set the value through the dependency property directly, so
            // logic added to these wrappers would not run for bound values.
            get => (DelegateCommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        public FrameworkElement ControlContent
        {
            get => (FrameworkElement)GetValue(ControlContentProperty);
            set => SetValue(ControlContentProperty, value);
        }
    }
}
