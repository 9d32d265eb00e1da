// Stand-in for Leaf.xNet's ProxyClient and ProxyType: only what LiveProxies calls.
namespace Leaf.xNet
{
    public enum ProxyType
    {
        HTTP
    }

    public class ProxyClient
    {
        public string Host { get; private set; }
        public int Port { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }

        // "host:port" or "host:port:user:pass"
        public static ProxyClient Parse(ProxyType proxyType, string proxyAddress)
        {
            // proxyType is ignored here; Leaf.xNet builds a client of the given type, such as
            // HttpProxyClient.
            string[] parts = proxyAddress.Split(':');
            var proxy = new ProxyClient { Host = parts[0], Port = int.Parse(parts[1]) };
            if (parts.Length == 4)
            {
                proxy.Username = parts[2];
                proxy.Password = parts[3];
            }
            return proxy;
        }
    }
}
