using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace Keyword_Feast
{
    /// <summary>
    /// One worker's job for one work item: every suffix query is sent to Google's autocomplete and
    /// the suggestions that pass the keep rule go to the grid and, if set, to the results file.
    /// </summary>
    public class GrabSuggestionFromGoogle
    {
        /// <summary>
        /// Set when the worker must end: a failed request without proxies, or the proxy pool is
        /// empty.
        /// </summary>
        public bool Die = false;

        public void GetFromUrl(bool SkipNumbers, string GoogleDomain, string WorkInput, int KeywordDepth, MainWindow mainWindow, CancellationToken ct, bool ApplyExcludeList, List<string> ExcludeList, bool KeywordSuggestedMustStartWithKeywordBool, List<string> SeedKeywords)
        {
            foreach (string query in QueriesForWorkItem(WorkInput, KeywordDepth, SkipNumbers))
            {
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                List<string> suggestions;
                try
                {
                    suggestions = FetchSuggestions(GoogleDomain, query);
                }
                catch (Exception ex)
                {
                    lock (SharedData.StatLocker)
                    {
                        SharedData.ErrorCounter++;
                    }
                    GUIUpdater.AddToErrorMessageCount();
                    GUIUpdater.UpdateLastErrorMessage(ex.Message);

                    // Without proxies, or once the last proxy has left the pool, the worker ends.
                    if (!UseProxyPool())
                    {
                        Die = true;
                        return;
                    }
                    continue;
                }

                foreach (string keyword in suggestions)
                {
                    if (!KeepKeyword(keyword, ApplyExcludeList, ExcludeList, KeywordSuggestedMustStartWithKeywordBool, SeedKeywords, mainWindow.DuplicateCheckHashSet))
                    {
                        continue;
                    }
                    if (Properties.Settings.Default.WriteResultsToFile)
                    {
                        WriteKeywordToFile(keyword);
                    }
                    if (!Properties.Settings.Default.DontUpdateGUIJustWriteToFile)
                    {
                        mainWindow.AddKeyWordToResultsGrid(Interlocked.Increment(ref mainWindow.GridUpdaterCounter), keyword);
                    }
                }

                int TotalQueriesSent;
                lock (SharedData.StatLocker)
                {
                    TotalQueriesSent = ++SharedData.TotalQueriesSentToGoogle;
                }

                // The left label takes one off and the bar adds one to the count sent, so after
                // the k-th of N queries they show N - k and k / N.
                mainWindow.UpdateCurrentQuery(query);
                mainWindow.UpdateTotalQueriesSent(TotalQueriesSent);
                mainWindow.UpdateTotalQueriesLeftToSend(SharedData.TotalQueriesToSend - TotalQueriesSent + 1);
                mainWindow.UpdateProgressBar(SharedData.TotalQueriesToSend, TotalQueriesSent - 1);
            }
        }

        /// <summary>
        /// The work item followed by a space and each suffix of exactly KeywordDepth characters,
        /// in alphabet order: "shoes a" to "shoes 0" at depth 1.
        /// </summary>
        public static List<string> QueriesForWorkItem(string WorkInput, int KeywordDepth, bool SkipNumbers)
        {
            string Alphabet = "abcdefghijklmnopqrstuvwxyz1234567890";
            if (SkipNumbers == true)
            {
                Alphabet = "abcdefghijklmnopqrstuvwxyz";
            }

            IEnumerable<string> Suffixes = new string[] { "" };
            for (int i = 0; i < KeywordDepth; i++)
            {
                Suffixes = Suffixes.SelectMany(x => Alphabet, (x, y) => x + y);
            }
            return Suffixes.Select(x => WorkInput + " " + x).ToList();
        }

        /// <summary>
        /// Sends one query, through the next proxy of the pool when proxies are in use, and returns
        /// the suggestions of the answer. A proxy whose request fails leaves the pool; the error is
        /// thrown on to the caller.
        /// </summary>
        public static List<string> FetchSuggestions(string GoogleDomain, string Query)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www." + GoogleDomain + "/complete/search?output=toolbar&q=" + HttpUtility.UrlEncode(Query));
            Proxy proxyToUse = null;
            if (UseProxyPool())
            {
                // Waits until this proxy has rested for PauseBetweenQueries.
                proxyToUse = ProxyManager.GrabWhichProxyWeShouldUseForGoogle();
                request.Proxy = new WebProxy(proxyToUse.proxyIPAddress, int.Parse(proxyToUse.proxyPort));
                if (proxyToUse.userName != null)
                {
                    request.Proxy.Credentials = new NetworkCredential(proxyToUse.userName, proxyToUse.userPassword);
                }
                request.CookieContainer = proxyToUse.cookieJar;
            }
            else
            {
                Thread.Sleep(Properties.Settings.Default.PauseBetweenQueries);
            }

            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    return XDocument.Load(response.GetResponseStream()).Descendants("suggestion").Select(x => (string)x.Attribute("data")).ToList();
                }
            }
            catch
            {
                if (proxyToUse != null)
                {
                    proxyToUse.lastGoogleBlockTime = DateTime.UtcNow;
                    proxyToUse.working = false;
                    ProxyManager.RemoveProxyFromPool(proxyToUse);
                }
                throw;
            }
        }

        /// <summary>
        /// The rule StartButton_Click uses to start one worker per proxy.
        /// </summary>
        private static bool UseProxyPool()
        {
            return Properties.Settings.Default.UseProxies && ProxyManager.ListOfProxies.Count > 0;
        }

        /// <summary>
        /// A suggestion is kept when it holds no excluded word (an empty entry excludes nothing),
        /// starts with a seed keyword if that is asked for, and was not found before in this run.
        /// </summary>
        public static bool KeepKeyword(string Keyword, bool ApplyExcludeList, List<string> ExcludeList, bool KeywordSuggestedMustStartWithKeywordBool, List<string> SeedKeywords, HashSet<string> DuplicateCheckHashSet)
        {
            if (ApplyExcludeList && ExcludeList.Any(x => x.Length > 0 && Keyword.Contains(x)))
            {
                return false;
            }
            if (KeywordSuggestedMustStartWithKeywordBool && !SeedKeywords.Any(x => Keyword.StartsWith(x)))
            {
                return false;
            }
            // The set is shared by all workers.
            lock (DuplicateCheckHashSet)
            {
                return DuplicateCheckHashSet.Add(Keyword);
            }
        }

        public static void WriteKeywordToFile(string Keyword)
        {
            lock (SharedData.ResultFileLock)
            {
                System.IO.File.AppendAllText(Properties.Settings.Default.WriteResultsToFileName, Keyword + Environment.NewLine);
            }
        }
    }
}
