using System;
using System.Windows;

namespace taldario.PDFCreator.Setup.Banners
{
    /// <summary>
    /// A banner shown inside the setup window; the element is created on first use.
    /// </summary>
    public class InlineBanner : IBanner
    {
        public InlineBanner(Lazy<UIElement> uiElement)
        {
            UiElement = uiElement;
        }

        public Lazy<UIElement> UiElement { get; }
    }
}
