/*
 * Opens the error list window from any thread. The window is built on the application dispatcher,
 * which blocks the caller while the modal window is open, and any exception raised while building
 * it is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Keyword_Feast
{
    public static class ErrorLoader
    {
        public static void ShowErrorForm(dynamic windowLoadedFrom, List<string> errors)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    new ErrorMessageDisplayer(windowLoadedFrom, errors);
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
