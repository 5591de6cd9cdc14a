// Stand-in for the HandyControl WPF control library, compile-level: the text and password boxes with a
// placeholder, and message boxes that hand on to WPF's own.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class TextBox : System.Windows.Controls.TextBox
    {
    }

    public class PasswordBox : System.Windows.Controls.ContentControl
    {
        private readonly System.Windows.Controls.PasswordBox inner = new System.Windows.Controls.PasswordBox();

        public PasswordBox()
        {
            Content = inner;
        }

        public string Password
        {
            get => inner.Password;
            set => inner.Password = value;
        }
    }

    public static class InfoElement
    {
        /// <summary>
        /// The placeholder is only stored here and no control in this stub draws it, unlike
        /// HandyControl, whose styled text boxes show it while empty.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached(
            "Placeholder", typeof(string), typeof(InfoElement), new PropertyMetadata(null));

        public static string GetPlaceholder(DependencyObject element) => (string)element.GetValue(PlaceholderProperty);

        public static void SetPlaceholder(DependencyObject element, string value) => element.SetValue(PlaceholderProperty, value);
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult);
        }

        public static MessageBoxResult Ask(string messageBoxText, string caption)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption ?? string.Empty, MessageBoxButton.OKCancel, MessageBoxImage.Question);
        }
    }
}
