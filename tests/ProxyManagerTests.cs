/*
 * Tests loading the static proxy pool from the Proxies setting and choosing proxies from it. Load
 * writes the setting and reloads, and each test then checks the pool: both line-break styles, the
 * host:port and host:port:user:password forms, a single entry, a reload replacing the pool, a
 * blank line failing the whole load, and least-recently-used selection.
 */
using System;
using Keyword_Feast;
using Xunit;

namespace Keyword_Feast.Tests
{
    // The pool is static, so every test that touches it runs in this one collection.
    [Collection("Proxy pool")]
    public class ProxyManagerTests
    {
        private static bool Load(string proxies)
        {
            Properties.Settings.Default.Proxies = proxies;
            return ProxyManager.LoadInProxies();
        }

        [Theory]
        [InlineData("\r\n")]
        [InlineData("\n")]
        public void LoadsBothFormatsOnePerLine(string lineBreak)
        {
            // The first entry has no login, so its userName stays null; the second splits into
            // address, port, user and password.
            Assert.True(Load("127.0.0.1:8080" + lineBreak + "127.0.0.2:3128:user:secret"));

            Assert.Equal(2, ProxyManager.ListOfProxies.Count);
            Proxy plain = ProxyManager.ListOfProxies[0];
            Assert.Equal("127.0.0.1", plain.proxyIPAddress);
            Assert.Equal("8080", plain.proxyPort);
            Assert.Null(plain.userName);
            Proxy withLogin = ProxyManager.ListOfProxies[1];
            Assert.Equal("3128", withLogin.proxyPort);
            Assert.Equal("user", withLogin.userName);
            Assert.Equal("secret", withLogin.userPassword);
        }

        [Fact]
        public void SingleProxyIsAListOfOne()
        {
            Assert.True(Load("127.0.0.1:8888"));
            Assert.Single(ProxyManager.ListOfProxies);
        }

        [Fact]
        public void LoadingAgainReplacesThePool()
        {
            Load("127.0.0.1:1\n127.0.0.1:2");
            // The second load replaces the pool, so the same two proxies give two entries, not
            // four.
            Load("127.0.0.1:1\n127.0.0.1:2");
            Assert.Equal(2, ProxyManager.ListOfProxies.Count);
        }

        [Fact]
        public void MalformedLineFailsAndLoadsNothing()
        {
            // The blank line makes the load return false and leaves the pool empty, even though
            // the first line is valid.
            Assert.False(Load("127.0.0.1:1\n\n127.0.0.1:2"));
            Assert.Empty(ProxyManager.ListOfProxies);
        }

        [Fact]
        public void HandsOutTheLeastRecentlyUsedProxyAndStampsIt()
        {
            Properties.Settings.Default.PauseBetweenQueries = 0;
            Load("127.0.0.1:1\n127.0.0.1:2");
            // Port 2 was last used two minutes ago and port 1 one minute ago, so port 2 comes
            // first. Each pick stamps its proxy with the current time, so port 1 comes next and
            // then port 2 again.
            ProxyManager.ListOfProxies[1].lastUsedForGoogle = DateTime.UtcNow.AddMinutes(-2);
            ProxyManager.ListOfProxies[0].lastUsedForGoogle = DateTime.UtcNow.AddMinutes(-1);

            Assert.Equal("2", ProxyManager.GrabWhichProxyWeShouldUseForGoogle().proxyPort);
            Assert.Equal("1", ProxyManager.GrabWhichProxyWeShouldUseForGoogle().proxyPort);
            Assert.Equal("2", ProxyManager.GrabWhichProxyWeShouldUseForGoogle().proxyPort);
        }
    }
}
