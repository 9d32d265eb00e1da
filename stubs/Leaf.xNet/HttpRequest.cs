// Stand-in for Leaf.xNet's HttpRequest and HttpResponse: a GET through an HTTP proxy, only what LiveProxies calls.
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Leaf.xNet
{
    public class HttpResponse
    {
        private readonly string body;

        internal HttpResponse(string body)
        {
            this.body = body;
        }

        public override string ToString()
        {
            return body;
        }
    }

    public class HttpRequest : IDisposable
    {
        private TcpClient client;

        public ProxyClient Proxy { get; set; }

        // Milliseconds to wait for the proxy to accept the connection; the answer is waited for as long.
        public int ConnectTimeout { get; set; } = 9000;

        public HttpResponse Get(string url)
        {
            client = new TcpClient { ReceiveTimeout = ConnectTimeout, SendTimeout = ConnectTimeout };
            if (!client.ConnectAsync(Proxy.Host, Proxy.Port).Wait(ConnectTimeout))
            {
                throw new IOException("No connection to the proxy " + Proxy.Host + ":" + Proxy.Port);
            }

            var request = new StringBuilder("GET " + url + " HTTP/1.0\r\nHost: " + new Uri(url).Authority + "\r\n");
            if (Proxy.Username != null)
            {
                string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(Proxy.Username + ":" + Proxy.Password));
                request.Append("Proxy-Authorization: Basic " + credentials + "\r\n");
            }
            byte[] bytes = Encoding.ASCII.GetBytes(request.Append("\r\n").ToString());
            NetworkStream stream = client.GetStream();
            stream.Write(bytes, 0, bytes.Length);

            string answer = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            string statusLine = answer.Split(new[] { "\r\n" }, StringSplitOptions.None)[0];
            // In this stub any status other than 200 throws IOException, 3xx included; Leaf.xNet's
            // HttpRequest follows redirects by default and throws HttpException for error
            // statuses.
            if (statusLine.Split(' ').ElementAtOrDefault(1) != "200")
            {
                throw new IOException("The proxy answered: " + statusLine);
            }
            int headersEnd = answer.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            return new HttpResponse(headersEnd < 0 ? "" : answer.Substring(headersEnd + 4));
        }

        public void Dispose()
        {
            client?.Dispose();
        }
    }
}
