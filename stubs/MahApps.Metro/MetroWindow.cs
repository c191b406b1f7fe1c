// Stand-in for the MahApps.Metro toolkit, which the package registry here does not serve. It holds
// only what Keyword Feast calls: a plain WPF window, the dialog colour option, and a message dialog
// shown as an ordinary message box owned by the window.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using MahApps.Metro.Controls.Dialogs;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public MetroDialogSettings MetroDialogOptions { get; } = new MetroDialogSettings();
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MetroDialogColorScheme
    {
        Accented
    }

    public class MetroDialogSettings
    {
        public MetroDialogColorScheme ColorScheme { get; set; }
    }

    public static class DialogManager
    {
        public static Task<MessageBoxResult> ShowMessageAsync(Controls.MetroWindow window, string title, string message)
        {
            return Task.FromResult(MessageBox.Show(window, message, title));
        }
    }
}
