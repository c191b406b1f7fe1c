/*
 * Drives a keyword suggestion crawl from a WPF window. Start validates the form and resets shared
 * state. It then expands the seed keywords with optional letter and digit prefixes and launches
 * one worker task per loaded proxy, or a single worker without proxies. Workers take entries under
 * a lock from SharedData.SeedKeywordsWithAnyPrepends and pass each one to
 * GrabSuggestionFromGoogle.GetFromUrl along with this window. A monitor task polls the workers and
 * returns the form to its stopped state when they finish. A CancellationTokenSource, replaced on
 * each Start and cancelled by Stop, ties a run together, and the public Update and grid methods
 * marshal onto the UI dispatcher so worker threads can call them.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Keyword_Feast
{
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// AddKeyWordToResultsGrid reads this to choose how often to refresh, and each Start sets
        /// it back to 0; nothing in this class increments it.
        /// </summary>
        public int GridUpdaterCounter = 0;
        /// <summary>
        /// The connection check's background task polls this static flag once a second and does
        /// nothing until it becomes true.
        /// </summary>
        public static bool LoadedMainWindow = false;
        /// <summary>
        /// ClearAllExistingVaraibles replaces this with an empty set at each Start.
        /// </summary>
        public HashSet<string> DuplicateCheckHashSet = new HashSet<string>();
        /// <summary>
        /// Snapshot of the expanded seed list taken before the workers start consuming it; the View
        /// initial set button shows it.
        /// </summary>
        public List<string> ResultsToGetResultsFrom = new List<string>();
        /// <summary>
        /// Replaced at each Start; Stop cancels whichever source is current, and the monitor task
        /// compares against it to tell whether a newer run has begun.
        /// </summary>
        public CancellationTokenSource tokenSource2 = new CancellationTokenSource();


        public MainWindow()
        {
            this.InitializeComponent();

            // Started first, but it only probes once LoadedMainWindow is set.
            CheckForInternetConnection();

            // Proxies load only when the setting is on and the stored Proxies string is non-empty,
            // and the number loaded decides how many workers Start launches.
            if (Properties.Settings.Default.UseProxies && Properties.Settings.Default.Proxies.Length > 0)
            {
                ProxyManager.LoadInProxies();
            }

            IntroWindow introWindow = new IntroWindow();
            introWindow.IntroBrowser.Navigate("https://intro.example/free-software/intro-page?software=keyword-feast");
            introWindow.Show();
            // The application's main window stays hidden while the intro window is shown.
            Application.Current.MainWindow.Hide();
        }
		
		
		
		
        /// <summary>
        /// Returns at once and does its work on a pool thread. It waits in one-second steps for
        /// LoadedMainWindow, then downloads a page once; a non-empty response ends the task
        /// silently, while any exception shows the same error dialog on the UI thread.
        /// </summary>
        public void CheckForInternetConnection()
        {
            Task.Run(new Action(delegate ()
            {
                do
                {
                    Thread.Sleep(1000);
                } while (LoadedMainWindow == false);

                try
                {
                    using (var client = new WebClient())
                    {
                        // An empty response neither returns early nor throws, so the task ends
                        // without a dialog.
                        if(client.DownloadString("http://www.bing.com").Length > 0)
                        {
                            return;
                        }
                    }
                }
                catch (WebException)
                {
                    // Dialog work must run on the UI thread; Invoke blocks this pool thread until
                    // it has run, while ShowMessageAsync itself is not awaited.
                    Application.Current.Dispatcher.Invoke(new Action(delegate ()
                    {
                        MetroWindow metroWindowCurrent = Application.Current.MainWindow as MetroWindow;
                        metroWindowCurrent.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
                        DialogManager.ShowMessageAsync(metroWindowCurrent, "error", "Internet connection must be present");
                        return;
                    }));
                }
                catch (Exception)
                {
                    // Any other failure is handled the same way as a WebException.
                    Application.Current.Dispatcher.Invoke(new Action(delegate ()
                    {
                        MetroWindow metroWindowCurrent = Application.Current.MainWindow as MetroWindow;
                        metroWindowCurrent.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
                        DialogManager.ShowMessageAsync(metroWindowCurrent, "error", "Internet connection must be present");
                        return;
                    }));
                }

                
            }));
        }
		
		
		
		
		
        //Clicked on a DataGrid Hyperlink... go to the page!
        private void DG_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Builds a search URL on the domain picked in the combo box, with the hyperlink's URI
            // text URL-encoded as the query, and opens it with the system's default handler.
            Hyperlink hyperlink = (Hyperlink)e.OriginalSource;
            Process.Start("http://www." + WhichGoogleShouldWeUseComboBox.Text + "/#safe=off&q=" + HttpUtility.UrlEncode(hyperlink.NavigateUri.ToString()));
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {

            // Validation runs before any state is cleared, so a failed check leaves the previous
            // results intact.
            if (PerFormInitaRequirmentCheck() == false)
            {
                return;
            }

            // Shared lists and counters are replaced before the seeds are prepared, so the new run
            // starts with no leftover queue, seeds or counts.
            ClearAllExistingVaraibles();
            ResetFormGUIToCurrentlyRunning();

            //Prep these variables
            tokenSource2 = new CancellationTokenSource();
            // Captured once so every task of this run shares one token, even after a later Start
            // replaces tokenSource2.
            CancellationToken ct = tokenSource2.Token;

            //Variables from form
            int KeywordDepth = int.Parse(KeywordDepthTextboxComboBox.Text);
            // Both depths come from combo text through int.Parse, so that text must be a whole
            // number.
            int PrependedKeywordDepth = int.Parse(PrependedKeywordDepthTextboxComboBox.Text);
            string GoogleDomain = WhichGoogleShouldWeUseComboBox.Text;
            bool ApplyExcludeList = (bool)ExcludeResultsIfTheyContain.IsChecked;
            bool KeywordSuggestedMustStartWithKeywordBool = (bool)KeywordSuggestedMustStartWithKeyword.IsChecked;
            List<string> ExcludeList = new List<string>();
            if (ApplyExcludeList)
            {
                // Splitting on Environment.NewLine with StringSplitOptions.None keeps empty
                // entries, so a blank line becomes an empty exclude term.
                ExcludeList = ExcludKeywordTextbox.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();
            }
            bool SkipNumbers = (bool)SkipNumbersCheckbox.IsChecked;

            //Prepare seed keywords
            SharedData.SeedKeywords = keywordsSeedTextbox.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();
            // Two separate lists are built from the same text: SeedKeywords stays as typed, while
            // SeedKeywordsWithAnyPrepends becomes the work queue. A trailing newline adds an empty
            // seed to both.
            SharedData.SeedKeywordsWithAnyPrepends = keywordsSeedTextbox.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();



            // With a prepend depth of 0, the queue is just the plain seeds.
            if (PrependedKeywordDepth > 0)
            {
                string Alphabet = "abcdefghijklmnopqrstuvwxyz1234567890";
                if (SkipNumbers == true)
                {
                    Alphabet = "abcdefghijklmnopqrstuvwxyz";
                }

                IEnumerable<string> PreprendAddons = Alphabet.Select(x => x.ToString());

                // Each pass crosses the prefixes with the alphabet again, so depth d gives 26^d or
                // 36^d prefixes. For example, depth 2 with SkipNumbers yields "aa" through "zz",
                // 676 prefixes. The query is lazy and is re-evaluated for each seed word.
                for (int i = 0; i < PrependedKeywordDepth - 1; i++)
                {
                    PreprendAddons = PreprendAddons.SelectMany(x => Alphabet, (x, y) => x + y);
                }

                var prependPermutationsOfParentKeywords = new List<string>();

                foreach (string word in SharedData.SeedKeywords)
                {
                    foreach (string letter in PreprendAddons)
                    {
                        // The prefix goes before the seed, separated by a space, e.g. "b running
                        // shoes".
                        prependPermutationsOfParentKeywords.Add(letter + " " + word);
                    }
                }

                var seedListWithPrepends = SharedData.SeedKeywords.ToList();
                seedListWithPrepends.AddRange(prependPermutationsOfParentKeywords);
                // Originals come first, then the prefixed forms; one seed at depth 1 with
                // SkipNumbers gives 1 + 26 = 27 entries.
                SharedData.SeedKeywordsWithAnyPrepends = seedListWithPrepends;
            }
            // The workers empty the work list, so a copy is kept for View initial set.
            ResultsToGetResultsFrom = SharedData.SeedKeywordsWithAnyPrepends.ToList();

            //Calculations based on prepped keywords
            if (SkipNumbers)
            {
                // One query per letter combination up to KeywordDepth for each queued entry. For
                // example, 27 entries at depth 2 with SkipNumbers give 27 × 676 = 18252. The
                // double product is cast to int.
                SharedData.TotalQueriesToSend = (int)(SharedData.SeedKeywordsWithAnyPrepends.Count * (Math.Pow(26, KeywordDepth)));
            }
            else
            {
                // Same estimate with the 36-character alphabet; e.g. 10 entries at depth 1 give
                // 360.
                SharedData.TotalQueriesToSend = (int)(SharedData.SeedKeywordsWithAnyPrepends.Count * (Math.Pow(36, KeywordDepth)));
            }
            

            //Thread calculations
            int MaxThreads = 1;
            // One worker per loaded proxy when proxies are on; otherwise exactly one worker.
            if (Properties.Settings.Default.UseProxies == true && ProxyManager.ListOfProxies.Count > 0)
            {
                MaxThreads = ProxyManager.ListOfProxies.Count;
            }
            // The pot receives the seeds as typed, without prefixes.
            SharedData.KeywordsToProcessPot.AddRange(SharedData.SeedKeywords);

            // Guards the take-first-then-remove pair so two workers never receive the same entry.
            object KeywordPluckLocker = new object();
            List<Task> Tasks = new List<Task>();

            //Start doing all tasks
            for (int i = 0; i < MaxThreads; i++)
            {
                // Staggers worker launches by 100 ms; this sleep runs on the UI thread inside the
                // click handler.
                Thread.Sleep(100);
                // Because the token is passed to Task.Run, a task that has not started when Stop
                // is pressed never runs.
                Task task = Task.Run(new Action(delegate ()
                {
                    // The Count check sits outside the lock. If another worker empties the list in
                    // between, First throws and the catch below ends this worker.
                    while (SharedData.SeedKeywordsWithAnyPrepends.Count > 0)
                    {
                        try
                        {
                            GrabSuggestionFromGoogle DoWork = new GrabSuggestionFromGoogle();
                            String WorkInput = null;

                            lock (KeywordPluckLocker)
                            {
                                WorkInput = SharedData.SeedKeywordsWithAnyPrepends.First();
                                SharedData.SeedKeywordsWithAnyPrepends.RemoveAt(0);
                            }

                            // Each entry is processed with this run's settings, this window and
                            // the unprefixed seed list.
                            DoWork.GetFromUrl(SkipNumbers, GoogleDomain, WorkInput, KeywordDepth, this, ct, ApplyExcludeList, ExcludeList, KeywordSuggestedMustStartWithKeywordBool, SharedData.SeedKeywords);

                            // Ends the worker after the current entry when GetFromUrl sets Die or
                            // the run is cancelled; cancellation is only checked between entries.
                            if (DoWork.Die || ct.IsCancellationRequested)
                            {
                                break;
                            }
                        }
                        catch
                        {
                            // Any exception ends only this worker; the others keep going.
                            break;
                        }
                    }
                    return;
                }), tokenSource2.Token);

                Tasks.Add(task);
            }

            //When all tasks are done reset the GUI, unless a later Start has begun a new run
            Task.Run(new Action(delegate ()
            {
                while (true)
                {
                    // Recomputed every 100 ms by checking whether each worker task has completed.
                    bool stillWorking = false;
                    foreach (Task task in Tasks)
                    {
                        if (!task.IsCompleted)
                        {
                            stillWorking = true;
                        }
                    }
                    if (!stillWorking)
                    {
                        // CancellationToken equality compares the underlying source, so this
                        // matches only if no later Start has replaced tokenSource2. That way an
                        // old run's monitor leaves a newer run's GUI alone.
                        if (ct == tokenSource2.Token)
                        {
                            ResetFormGUIToCurrentlyStopped();
                        }
                        return;
                    }
                    Thread.Sleep(100);
                }
            }));
        }
		
		
		
        public void UpdateTotalQueriesLeftToSend(double TotalQueriesLeftToBeSent)
        {
            // The label shows one less than the value passed in; e.g. 100 displays "Left to
            // process: 99".
            double AccountingForBugInGUI = TotalQueriesLeftToBeSent;
            AccountingForBugInGUI = AccountingForBugInGUI - 1;

            // Dispatcher.Invoke is synchronous, so the calling worker waits until the label is
            // set; any exception from the update is swallowed.
            Application.Current.Dispatcher.Invoke(new Action(delegate ()
            {
                try
                {
                    LeftToProcess.Content = "Left to process: " + AccountingForBugInGUI;
                }
                catch
                {
                }
                return;

            }));
        }
        public void UpdateCurrentQuery(string CurrentQuery)
        {
            // Marshals to the UI thread the same way and swallows any exception from the label
            // update.
            Application.Current.Dispatcher.Invoke(new Action(delegate ()
            {
                try
                {
                    CurrentQueryLabel.Content = "Current Query: " + CurrentQuery;
                }
                catch
                {
                }
                return;

            }));
        }
        public void UpdateTotalQueriesSent(double TotalQueriesSent)
        {
            // Same synchronous marshalling; the label shows the value passed in unchanged.
            Application.Current.Dispatcher.Invoke(new Action(delegate ()
            {
                try
                {
                    TotalQueriesSentToGoogleLabel.Content = "Total queries sent to Google: " + TotalQueriesSent;
                }
                catch
                {
                }
                return;

            }));
        }


        /// <summary>
        /// Goes through the dispatcher because the monitor task calls it from a pool thread; when
        /// Stop calls it on the UI thread, Invoke runs it directly. It re-enables the inputs and
        /// clears the progress labels, keeps the total-sent label and the grid rows, and refreshes
        /// the grid.
        /// </summary>
        private void ResetFormGUIToCurrentlyStopped()
        {
            Application.Current.Dispatcher.Invoke(new Action(delegate ()
            {
                //Reset UI buttons
                StartButton.IsEnabled = true;
                StopButton.IsEnabled = false;

                ExcludeResultsIfTheyContain.IsEnabled = true;
                ExcludKeywordTextbox.IsEnabled = true;
                KeywordDepthTextboxComboBox.IsEnabled = true;
                KeywordSuggestedMustStartWithKeyword.IsEnabled = true;
                PrependedKeywordDepthTextboxComboBox.IsEnabled = true;
                PrependedKeywordDepthLabel.IsEnabled = true;

                WhichGoogleShouldWeUseComboBox.IsEnabled = true;
                SkipNumbersCheckbox.IsEnabled = true;
                keywordsSeedTextbox.IsEnabled = true;

                keywordsSeedTextbox.IsEnabled = true;
                KeywordDepthLabel.IsEnabled = true;
                WhichGoogleShouldWeUseLabel.IsEnabled = true;

                CurrentQueryLabel.Content = "Current Query: ";
                LeftToProcess.Content = "Left to process: ";
                ResultsProgressBar.Value = 0;

                KeywordResultsGrid.Items.Refresh();

            }));
        }
        /// <summary>
        /// Touches controls directly, so it must run on the UI thread, as it does from
        /// StartButton_Click. It empties the grid, disables the inputs and resets every counter
        /// label, including errors.
        /// </summary>
        private void ResetFormGUIToCurrentlyRunning()
        {
            //Clear out Results
            KeywordResultsGrid.Items.Clear();

            StopButton.IsEnabled = true;
            StartButton.IsEnabled = false;

            ExcludeResultsIfTheyContain.IsEnabled = false;
            ExcludKeywordTextbox.IsEnabled = false;
            KeywordDepthTextboxComboBox.IsEnabled = false;
            KeywordSuggestedMustStartWithKeyword.IsEnabled = false;
            PrependedKeywordDepthTextboxComboBox.IsEnabled = false;
            PrependedKeywordDepthLabel.IsEnabled = false;

            WhichGoogleShouldWeUseComboBox.IsEnabled = false;
            SkipNumbersCheckbox.IsEnabled = false;
            keywordsSeedTextbox.IsEnabled = false;
            KeywordDepthLabel.IsEnabled = false;
            WhichGoogleShouldWeUseLabel.IsEnabled = false;

            CurrentQueryLabel.Content = "Current Query: ";
            TotalQueriesSentToGoogleLabel.Content = "Total queries sent to Google: ";
            LeftToProcess.Content = "Left to process: ";
            ResultsProgressBar.Value = 0;
            NumberOfErrors.Content = "Number of errors: 0";
        }
		
		
		
        public void UpdateProgressBar(double TotalQueriesToSend, double TotalQueriesSent)
        {
            Application.Current.Dispatcher.Invoke(new Action(delegate ()
            {
                try
                {
                    // The value is (sent + 1) / total × 100, rounded; e.g. total 200 and sent 49
                    // give 25. Any exception from the assignment is swallowed.
                    ResultsProgressBar.Value = Math.Round(((TotalQueriesSent + 1) / TotalQueriesToSend) * 100);
                }
                catch
                {
                }
                return;
            }));
        }
        public void AddKeyWordToResultsGrid(int AmountOfKeywords, string keywordToAdd)
        {
            // The row object is created on the caller's thread and filled on the UI thread.
            KeywordFound KeywordFound = new KeywordFound();
            
            Application.Current.Dispatcher.Invoke(new Action(delegate ()
            {
                try
                {
                    // Uses the application's main window cast to MainWindow rather than this
                    // instance.
                    MainWindow current = (MainWindow)Application.Current.MainWindow;

                    KeywordFound.IDofKeyword = AmountOfKeywords;
                    KeywordFound.KeywordText = keywordToAdd;

                    // Inserting at index 0 puts the newest keyword at the top of the grid.
                    current.KeywordResultsGrid.Items.Insert(0, KeywordFound);

                    //Only refresh every n entries or faster at first for visual indicator of working
                    if (GridUpdaterCounter < 100)
                    {
                        current.KeywordResultsGrid.Items.Refresh();
                    }
                    else if (GridUpdaterCounter % 20 == 0)
                    {
                        // Once the counter reaches 100, only multiples of 20 trigger a refresh,
                        // e.g. 120 and 140 but not 121.
                        current.KeywordResultsGrid.Items.Refresh();
                    }
                }
                catch{
                }
                return;
            }));
        }



        /// <summary>
        /// Must run before the seeds are prepared, because it replaces the SharedData lists that
        /// the preparation then fills.
        /// </summary>
        private void ClearAllExistingVaraibles()
        {
            DuplicateCheckHashSet = new HashSet<string>();
            ResultsToGetResultsFrom = new List<string>();
            GridUpdaterCounter = 0;
            SharedData.KeywordsToProcessPot = new List<string>();
            SharedData.SeedKeywords = new List<string>();
            SharedData.SeedKeywordsWithAnyPrepends = new List<string>();
            SharedData.TotalQueriesSentToGoogle = 0;
            SharedData.TotalQueriesToSend = 0;
            SharedData.ErrorCounter = 0;
        }

        //Check all the forms are good to go before running
        private bool PerFormInitaRequirmentCheck()
        {
            // The exclude box has to be non-empty only when the exclude option is checked.
            if ((bool)ExcludeResultsIfTheyContain.IsChecked && ExcludKeywordTextbox.Text.Length == 0)
            {
                
                ErrorLoader.ShowErrorForm(this, new List<string>() {"You have selected to exclude results based on excluded words. Please enter some excluded words."});
                return false;
            }
            // Only emptiness is checked, so text made of blank lines passes.
            if (keywordsSeedTextbox.Text.Length == 0)
            {
                ErrorLoader.ShowErrorForm(this, new List<string>() { "Please enter some seed keywords to start" });
                return false;
            }
            

            return true;
        }

        private void KeywordResultsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears every selection as soon as one is made, so the grid never keeps selected
            // cells.
            KeywordResultsGrid.UnselectAllCells();
        }


        private void CopyKeyword(object sender, RoutedEventArgs e)
        {
        }
		
		
		
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty grid shows an error display and writes nothing.
            if (KeywordResultsGrid.Items.Count == 0)
            {
                new ErrorMessageDisplayer(this, new List<string>() { "There are no results to export" });
                return;
            }

            // One header line, then each row's KeywordText in grid order (newest first), separated
            // by CRLF; the texts are not quoted or escaped.
            string resultsToWrite = "Keyword" + "\r\n";
            foreach (KeywordFound keywordResult in KeywordResultsGrid.Items)
            {
                resultsToWrite = resultsToWrite + keywordResult.KeywordText + "\r\n";
            }



            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = "Results";
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = "Comma Separated Values (.csv)|*csv";

            if (saveFileDialog.ShowDialog() == true)
            {
                // The file is written only if the user confirms the dialog, and an existing file
                // at that path is overwritten.
                System.IO.File.WriteAllText(saveFileDialog.FileName, resultsToWrite);
            }
        }
		
		
		
		
        private void ViewInitialSetButton_Click(object sender, RoutedEventArgs e)
        {
            // Shows the snapshot taken at the last Start, not the queue the workers drain.
            new ViewInitalSet(this, ResultsToGetResultsFrom);
        }
		
		
		
		
        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            // The GUI is reset before Cancel, and workers stop only after their current entry. The
            // token still matches afterwards, so the monitor task resets the GUI once more when
            // they finish.
            ResetFormGUIToCurrentlyStopped();
            tokenSource2.Cancel();
        }
		
		
		
		
        #region Menu Strip
        private void exitThis(object sender, RoutedEventArgs e)
        {
            Close();
        }
		
		
		
        private void showSettings(object sender, RoutedEventArgs e)
        {
            new Settings(this);
        }
		
		
		
        private void visitWebPage(object sender, RoutedEventArgs e)
        {
            Process.Start("http://" + Properties.Settings.Default.WebsiteAddress);
        }
		
		
		
        private void showAbout(object sender, RoutedEventArgs e)
        {
            Window about = new AboutWindow();
            about.Owner = Application.Current.MainWindow;
            about.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Modal dialog owned by the main window and centered on it.
            about.ShowDialog();
        }

        #endregion

        //Copy ment for DataGrid in the XAML
        private void CopyKeywordSuggested(object sender, RoutedEventArgs e)
        {
            // Copies the KeywordText of the row the menu item belongs to; its DataContext is
            // expected to be a KeywordFound.
            Clipboard.SetText((((FrameworkElement)sender).DataContext as KeywordFound).KeywordText);
        }
        private void SearchKeywordSuggested(object sender, RoutedEventArgs e)
        {
            KeywordFound keywordFound = ((FrameworkElement)sender).DataContext as KeywordFound;
            // Builds the same search URL form as the hyperlink handler, using the row's keyword
            // text as the query.
            Process.Start("http://www." + WhichGoogleShouldWeUseComboBox.Text + "/#safe=off&q=" + HttpUtility.UrlEncode(keywordFound.KeywordText));
        }
    }
}
