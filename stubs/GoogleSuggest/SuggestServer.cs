// Stand-in for Google's autocomplete, which cannot be reached here. It listens on 127.0.0.1 only,
// both as a web server and as an HTTP proxy (absolute URL in the request line), and answers
// /complete/search?q=... with the toolbar XML: up to ten phrases of phrases.txt, in file order,
// that start with q, ignoring case. Any other path is 404.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

namespace GoogleSuggest
{
    public class SuggestServer
    {
        private readonly TcpListener listener;
        private readonly string[] phrases = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "phrases.txt"));

        /// <summary>
        /// Starts listening at once; port 0 takes a free port, which Port then tells.
        /// </summary>
        public SuggestServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(() => AcceptClients());
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Stop()
        {
            listener.Stop();
        }

        public static void Main(string[] args)
        {
            SuggestServer server = new SuggestServer(args.Length > 0 ? int.Parse(args[0]) : 8888);
            Console.WriteLine("Autocomplete stand-in listening on 127.0.0.1:" + server.Port + "; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }

        private void AcceptClients()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Task.Run(() => Answer(client));
            }
        }

        private void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }

                string status = "404 Not Found";
                string body = "";
                if (requestLine.Length == 3)
                {
                    Uri target = new Uri(new Uri("http://127.0.0.1/"), requestLine[1]);
                    if (target.AbsolutePath == "/complete/search")
                    {
                        string query = HttpUtility.ParseQueryString(target.Query)["q"] ?? "";
                        status = "200 OK";
                        body = new XElement("toplevel", phrases
                            .Where(p => p.StartsWith(query, StringComparison.OrdinalIgnoreCase))
                            .Take(10)
                            .Select(p => new XElement("CompleteSuggestion", new XElement("suggestion", new XAttribute("data", p)))))
                            .ToString(SaveOptions.DisableFormatting);
                    }
                }

                byte[] content = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(content, 0, content.Length);
            }
        }
    }
}
