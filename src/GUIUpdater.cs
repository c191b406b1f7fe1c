/*
 * Writes status text into labels on the main window. Each call goes through the dispatcher, so
 * worker threads can use it, and it blocks until the UI thread has made the update.
 */
using System.Windows;
using System.Windows.Controls;

namespace Keyword_Feast
{
    public static class GUIUpdater
    {
        public static void UpdateLastErrorMessage(string LastErrorMessage)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                ((MainWindow)System.Windows.Application.Current.MainWindow).LastErrorMessage.Content = "Last error message: " + LastErrorMessage;
            });
        }

        public static void AddToErrorMessageCount()
        {
            // Shows the current SharedData.ErrorCounter without changing it.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                ((MainWindow)System.Windows.Application.Current.MainWindow).NumberOfErrors.Content = "Number of errors: " + SharedData.ErrorCounter;
            });
        }
    }
}
