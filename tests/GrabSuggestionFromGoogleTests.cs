/*
 * Tests for the suggestion grabber: building queries from a seed and a depth, fetching through a
 * loopback proxy, dropping a failing proxy from the shared pool, the rule for keeping or dropping
 * a suggestion, and appending kept keywords to a results file. Each proxy test loads a single
 * loopback proxy through UseProxy, which replaces whatever pool an earlier test left behind. The
 * class sits in the proxy pool collection, so it does not run in parallel with other tests that
 * touch the pool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GoogleSuggest;
using Keyword_Feast;
using Xunit;

namespace Keyword_Feast.Tests
{
    [Collection("Proxy pool")]
    public class GrabSuggestionFromGoogleTests
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test, so these settings are applied again before
        /// every test, whatever an earlier test changed.
        /// </summary>
        public GrabSuggestionFromGoogleTests()
        {
            Properties.Settings.Default.UseProxies = true;
            Properties.Settings.Default.PauseBetweenQueries = 0;
        }

        /// <summary>
        /// Replaces the static pool with one proxy at this loopback port.
        /// </summary>
        private static void UseProxy(int port)
        {
            Properties.Settings.Default.Proxies = "127.0.0.1:" + port;
            ProxyManager.LoadInProxies();
        }

        /// <summary>
        /// 26 letters plus 10 digits give 36 one-character suffixes, and 36 * 36 = 1296
        /// two-character ones; skipping digits leaves 26 and 26 * 26 = 676. The first suffix is all
        /// 'a', and the last is all '0' or all 'z', so letters come before digits.
        /// </summary>
        [Theory]
        [InlineData(1, false, 36, "shoes 0")]
        [InlineData(1, true, 26, "shoes z")]
        [InlineData(2, false, 1296, "shoes 00")]
        [InlineData(2, true, 676, "shoes zz")]
        public void QueriesCoverEverySuffixOfTheDepth(int depth, bool skipNumbers, int count, string last)
        {
            List<string> queries = GrabSuggestionFromGoogle.QueriesForWorkItem("shoes", depth, skipNumbers);

            Assert.Equal(count, queries.Count);
            // Substring(6) drops "shoes " (five letters and a space), leaving only the suffix.
            Assert.Equal(new string('a', depth), queries[0].Substring(6));
            Assert.Equal(last, queries[count - 1]);
            // A set of the same size shows that no query repeats.
            Assert.Equal(count, new HashSet<string>(queries).Count);
        }

        [Fact]
        public void FetchGoesThroughTheProxyAndReadsTheSuggestions()
        {
            SuggestServer server = new SuggestServer(0);
            try
            {
                UseProxy(server.Port);
                // The pool's only proxy is the local server, so the suggestions reach the test
                // only by way of it.
                List<string> suggestions = GrabSuggestionFromGoogle.FetchSuggestions("google.com", "shoes a");

                Assert.Equal(new[] { "shoes adidas", "shoes amazon", "shoes and boots", "shoes australia" }, suggestions);
                // After a successful fetch, the pool still holds its one proxy.
                Assert.Single(ProxyManager.ListOfProxies);
            }
            finally
            {
                // This runs in finally, so the server stops even when an assertion fails.
                server.Stop();
            }
        }

        [Fact]
        public void FailedProxyLeavesThePool()
        {
            // Starting and then stopping a listener on port 0 yields a loopback port that is now
            // closed, so connecting to it as a proxy fails.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            UseProxy(port);
            // This reference is taken before the fetch so the working flag can still be checked
            // once the proxy has left the pool.
            Proxy proxy = ProxyManager.ListOfProxies[0];

            Assert.ThrowsAny<WebException>(() => GrabSuggestionFromGoogle.FetchSuggestions("google.com", "shoes a"));
            Assert.Empty(ProxyManager.ListOfProxies);
            Assert.False(proxy.working);
        }

        [Fact]
        public void KeepRuleDropsExcludedUnseededAndRepeatedSuggestions()
        {
            HashSet<string> found = new HashSet<string>();
            // The empty exclude entry does not reject every keyword, since "shoes red" still
            // passes with exclusion on.
            List<string> exclude = new List<string> { "cheap", "" };
            List<string> seeds = new List<string> { "shoes", "boots" };

            // found is shared across the calls, so the next "shoes red" is rejected as a repeat.
            Assert.True(GrabSuggestionFromGoogle.KeepKeyword("shoes red", true, exclude, true, seeds, found));
            Assert.False(GrabSuggestionFromGoogle.KeepKeyword("shoes red", true, exclude, true, seeds, found));
            Assert.False(GrabSuggestionFromGoogle.KeepKeyword("cheap shoes", true, exclude, false, seeds, found));
            // With the seed check on, "red shoes" fails because it does not begin with a seed. The
            // next call keeps it, which shows a rejected keyword is not recorded in found.
            Assert.False(GrabSuggestionFromGoogle.KeepKeyword("red shoes", true, exclude, true, seeds, found));
            Assert.True(GrabSuggestionFromGoogle.KeepKeyword("red shoes", true, exclude, false, seeds, found));
            Assert.True(GrabSuggestionFromGoogle.KeepKeyword("boots cheap", false, exclude, true, seeds, found));
        }

        [Fact]
        public void KeptKeywordsAreAppendedOnePerLine()
        {
            string file = Path.GetTempFileName();
            Properties.Settings.Default.WriteResultsToFileName = file;
            try
            {
                GrabSuggestionFromGoogle.WriteKeywordToFile("shoes red");
                GrabSuggestionFromGoogle.WriteKeywordToFile("shoes blue");

                // The lines come back in the order they were written.
                Assert.Equal(new[] { "shoes red", "shoes blue" }, File.ReadAllLines(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
