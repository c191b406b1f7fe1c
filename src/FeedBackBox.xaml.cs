/*
 * A modal window that lists the given strings, centred over the calling window, and stays open
 * until its button closes it.
 */
using System.Collections.Generic;
using MahApps.Metro.Controls;
using System.Windows;

namespace Keyword_Feast
{
    /// <summary>
    /// Interaction logic for FeedBackBox.xaml
    /// </summary>
    public partial class FeedBackBox : MetroWindow
    {
        public FeedBackBox(dynamic windowLoadedFrom, List<string> errors)
        {
            InitializeComponent();
            this.errorsListBox.ItemsSource = errors;
            this.errorsListBox.Items.Refresh();

            // Unlike ErrorMessageDisplayer, a failure to find the owner is not caught here, so it
            // escapes the constructor.
            Owner = Window.GetWindow(windowLoadedFrom);
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            this.ShowDialog();
        }
        private void button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
