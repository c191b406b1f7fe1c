/*
 * A modal settings form. The constructor copies the saved settings into its controls, centres over
 * the main window and blocks in ShowDialog. Saving writes every control back and persists them
 * with Save. When proxies are enabled, it then reloads the proxy pool from the new text, and
 * failures are shown in ErrorMessageDisplayer windows owned by this form.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Keyword_Feast
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : MahApps.Metro.Controls.MetroWindow
    {
        public MainWindow _mainWindow;
        public Settings(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;
            PauseBetweenQueriesTextBox.Text = Properties.Settings.Default.PauseBetweenQueries.ToString();
            ProxiesToUse.Text = Properties.Settings.Default.Proxies;
            UseProxies.IsChecked = Properties.Settings.Default.UseProxies;
            DontUpdateGUIJustWriteToFile.IsChecked = Properties.Settings.Default.DontUpdateGUIJustWriteToFile;
            WriteResultsToFile.IsChecked = Properties.Settings.Default.WriteResultsToFile;
            WriteResultsToFileName.Text = Properties.Settings.Default.WriteResultsToFileName;

            Owner = Window.GetWindow(mainWindow);
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            // Blocks until the form closes, so constructing Settings returns only after the user
            // has finished with it.
            this.ShowDialog();
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Parsed first, so pause text that is not a number or is out of range throws
                // before any setting changes. The outer catch then shows the whole-numbers message
                // and leaves the form open.
                Properties.Settings.Default.PauseBetweenQueries = int.Parse(PauseBetweenQueriesTextBox.Text);
                // Trimmed so that leading or trailing blank lines do not reach LoadInProxies,
                // where an empty line fails the whole load.
                Properties.Settings.Default.Proxies = ProxiesToUse.Text.Trim();
                Properties.Settings.Default.WriteResultsToFile = WriteResultsToFile.IsChecked.Value;
                Properties.Settings.Default.DontUpdateGUIJustWriteToFile = DontUpdateGUIJustWriteToFile.IsChecked.Value;
                Properties.Settings.Default.UseProxies = UseProxies.IsChecked.Value;
                Properties.Settings.Default.WriteResultsToFileName = WriteResultsToFileName.Text;
                // Settings are saved before the proxies are loaded, so a badly formatted proxy
                // list is still persisted, and the form closes once the error window is dismissed.
                Properties.Settings.Default.Save();

                if (UseProxies.IsChecked.Value)
                {
                    try
                    {
                        if (!ProxyManager.LoadInProxies())
                        {
                            new ErrorMessageDisplayer(this, new System.Collections.Generic.List<string>() { "There was an error loading in proxies please check format" });
                        }
                    }
                    catch
                    {
                        new ErrorMessageDisplayer(this, new System.Collections.Generic.List<string>() { "There was an error loading in proxies please check format" });
                    }
                }
               

                this.Close();
            }
            catch
            {
                new ErrorMessageDisplayer(this, new System.Collections.Generic.List<string>() { "Please enter whole numbers" });
            }
        }
    }
}
