/*
 * A start-up window whose button closes it. Closing it by any means shows the application's main
 * window and sets MainWindow.LoadedMainWindow to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Keyword_Feast
{
    /// <summary>
    /// Interaction logic for IntroWindow.xaml
    /// </summary>
    public partial class IntroWindow : Window
    {
        public IntroWindow()
        {
            InitializeComponent();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Show();
            MainWindow.LoadedMainWindow = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
