/*
 * A modal window that lists error strings. The constructor binds the list, tries to centre over
 * the window it was called from, then blocks in ShowDialog until the button closes it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;

namespace Keyword_Feast
{
    /// <summary>
    /// Interaction logic for ErrorMessageDisplayer.xaml
    /// </summary>
    public partial class ErrorMessageDisplayer : MetroWindow
    {
        public ErrorMessageDisplayer(dynamic windowLoadedFrom, List<string> errors)
        {
            InitializeComponent();
            this.errorsListBox.ItemsSource = errors;
            this.errorsListBox.Items.Refresh();

            // If no owner window can be found from the argument, the exception is ignored and the
            // window opens at its default position.
            try
            {
                Owner = Window.GetWindow(windowLoadedFrom);
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            catch
            {
            }
            
            this.ShowDialog();
        }
        private void button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
