/*
 * Mutable state for one proxy: address, port, optional credentials, last-use times for each
 * service and a cookie container of its own, so cookies stay separate per proxy.
 */
using System;
using System.Net;

namespace Keyword_Feast
{
    public class Proxy
    {
        public int proxyID;
        public string proxyIPAddress;
        public string proxyPort;
        public string userName;
        public string userPassword;
        public bool working = true;
        public DateTime lastUsedForBing;
        public DateTime lastUsedForGoogle;
        public DateTime lastGoogleBlockTime;
        public DateTime lastUsedForDuckDuckGo;
        public DateTime lastUsedForSocial;
        public CookieContainer cookieJar = new CookieContainer();
    }
}
