/*
 * Holds the shared proxy pool, which is parsed from the saved Proxies setting, and hands out
 * proxies for Google queries with a pause for each proxy. LoadInProxies splits the setting into
 * lines and rebuilds the list. GrabWhichProxyWeShouldUseForGoogle then picks the proxy that has
 * been idle longest, waiting until its pause has passed and stamping it as used. ProxyLocker
 * guards removal and selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Keyword_Feast
{
    public static class ProxyManager
    {
        /// <summary>
        /// Replaced by a newly sorted list instance on every selection pass, not just reordered in
        /// place.
        /// </summary>
        public static List<Proxy> ListOfProxies = new List<Proxy>();
        public static object ProxyLocker = new object();

        /// <summary>
        /// Locked by ProxyLocker, so it cannot race with the reordering in
        /// GrabWhichProxyWeShouldUseForGoogle.
        /// </summary>
        public static void RemoveProxyFromPool(Proxy proxyToUse)
        {
            lock (ProxyLocker)
            {
                ListOfProxies.Remove(proxyToUse);
            }
        }

        /// <summary>
        /// Replaces the existing list, so loading twice keeps one entry per proxy. Text with no
        /// line break at all is a single proxy.
        /// </summary>
        public static bool LoadInProxies()
        {
            string[] proxyCollections = null;
            // The separator is the first style found, checked in this order. For example,
            // "a:1\r\nb:2" splits on \r\n into two lines, whereas splitting on \n alone would
            // leave "1\r" as the first port.
            if (Properties.Settings.Default.Proxies.Contains("\r\n"))
            {
                proxyCollections = Properties.Settings.Default.Proxies.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            }
            else if (Properties.Settings.Default.Proxies.Contains("\n\r"))
            {
                proxyCollections = Properties.Settings.Default.Proxies.Split(new string[] { "\n\r" }, StringSplitOptions.None);
            }
            else if (Properties.Settings.Default.Proxies.Contains("\n"))
            {
                proxyCollections = Properties.Settings.Default.Proxies.Split(new string[] { "\n" }, StringSplitOptions.None);
            }
            else if (Properties.Settings.Default.Proxies.Contains("\r"))
            {
                proxyCollections = Properties.Settings.Default.Proxies.Split(new string[] { "\r" }, StringSplitOptions.None);
            }
            else
            {
                proxyCollections = new string[] { Properties.Settings.Default.Proxies };
            }

            ListOfProxies.Clear();
            // Accepted formats are "ip:port" and "ip:port:user:password". A line with one or three
            // fields, an empty line too, empties the pool and returns false.
            foreach (var proxy in proxyCollections)
            {
                var splitFormats = proxy.Split(new string[] { ":" }, StringSplitOptions.None);
                Proxy newProxy = new Proxy();
                // Seeding with the current time means a freshly loaded proxy is not handed out
                // until one full PauseBetweenQueries has passed.
                newProxy.lastUsedForGoogle = DateTime.UtcNow;
                if (splitFormats.Length == 2)
                {
                    newProxy.proxyIPAddress = splitFormats[0];
                    newProxy.proxyPort = splitFormats[1];
                }
                else if (splitFormats.Length >= 4)
                {
                    newProxy.proxyIPAddress = splitFormats[0];
                    newProxy.proxyPort = splitFormats[1];
                    newProxy.userName = splitFormats[2];
                    newProxy.userPassword = splitFormats[3];
                }
                else
                {
                    ListOfProxies.Clear();
                    return false;
                }
                
                AddProxyToList(newProxy);
            }

            if (ListOfProxies.Count == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static void AddProxyToList(Proxy ProxyToAdd)
        {
            ListOfProxies.Add(ProxyToAdd);
        }

        /// <summary>
        /// Loops until the least recently used proxy has rested for PauseBetweenQueries
        /// milliseconds, then stamps it with the current time inside the lock, so a concurrent
        /// caller sees it as just used and picks another. The retry sleep happens while ProxyLocker
        /// is held, so other pickers and RemoveProxyFromPool wait as well. An empty pool makes
        /// ListOfProxies[0] throw.
        /// </summary>
        public static Proxy GrabWhichProxyWeShouldUseForGoogle()
        {
            Proxy proxyToReturn;
            while (true)
            {
                //lock it so we don't pick the same proxy
                lock (ProxyLocker)
                {
                    // OrderBy is stable, so the oldest lastUsedForGoogle comes first and ties keep
                    // their previous order.
                    ListOfProxies = ListOfProxies.OrderBy(o => o.lastUsedForGoogle).ToList();
                    // For example, with a pause of 1000 ms, a proxy last used at time t becomes
                    // eligible at t+1000 ms or later.
                    if (ListOfProxies[0].lastUsedForGoogle.AddMilliseconds(Properties.Settings.Default.PauseBetweenQueries) <= DateTime.UtcNow)
                    {
                        ListOfProxies[0].lastUsedForGoogle = DateTime.UtcNow;
                        proxyToReturn = ListOfProxies[0];
                        break;
                    }
                    else
                    {
                        Random random = new Random();
                        // Waits a random 0 to 99 ms before checking again.
                        Thread.Sleep(random.Next(0, 100));
                    }
                }
            }
            return proxyToReturn;
        }


    }
}
