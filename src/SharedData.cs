/*
 * Static state shared across the program: keyword lists, query counters, lock objects for
 * statistics, the log file and the result file, and the error count that GUIUpdater displays.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Keyword_Feast
{
    public static class SharedData
    {
        public static List<string> KeywordsToProcessPot = new List<string>();
        public static List<string> SeedKeywords = new List<string>();
        public static List<string> SeedKeywordsWithAnyPrepends = new List<string>();

        public static int TotalQueriesSentToGoogle = 0;
        public static int TotalQueriesToSend = 0;

        public static object StatLocker = new object();
        public static object LogFileLock = new object();
        public static object ResultFileLock = new object();

        public static int ErrorCounter = 0;
    }
}
