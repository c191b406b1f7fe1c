/*
 * A modal list window. The constructor binds the given strings to IntalListBox, centres over the
 * calling window and blocks in ShowDialog. One button closes the window and the other copies every
 * item to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace Keyword_Feast
{
    /// <summary>
    /// Interaction logic for ViewInitalSet.xaml
    /// </summary>
    public partial class ViewInitalSet : MetroWindow
    {


        public ViewInitalSet(dynamic windowLoadedFrom, List<string> errors)
        {
            InitializeComponent();
            this.IntalListBox.ItemsSource = errors;
            this.IntalListBox.Items.Refresh();

            Owner = Window.GetWindow(windowLoadedFrom);
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            this.ShowDialog();
        }
        private void button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CopyToClipBoard_Click(object sender, RoutedEventArgs e)
        {
            string copyNow = "";
            foreach (var item in IntalListBox.Items)
            {
                // Each item becomes one line ending in Environment.NewLine, and a null item adds
                // an empty line. For example, items "a" and "b" give "a\r\nb\r\n".
                copyNow += item?.ToString() + Environment.NewLine;
            }
            Clipboard.SetText(copyNow);
        }
    }
}
