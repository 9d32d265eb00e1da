/*
 * Keeps the proxy list shown by the main window and runs the window's commands on it. Adding goes
 * through Messenger.Default: the add command only sends a "ShowAddProxiesDialog" notification, and
 * the entries arrive later as an ObservableCollection<ProxyEntry> message that the constructor
 * subscribed to. Export filters the list and sends the lines under the "EXPORT_VM_WIN" token,
 * while clear removes entries in place. Testing sends each chosen entry through its own proxy to
 * CheckUrl on a thread-pool task, then writes ping, country, provider and result back into that
 * entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Leaf.xNet;
using LiveProxiesWpf.Model;


namespace LiveProxiesMVVM.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        public ObservableCollection<ProxyEntry> Proxies { get; } = new ObservableCollection<ProxyEntry>();

        /// <summary>
        /// Read from the CheckUrl app setting when the view model is built (null if the key is
        /// absent); it stays settable, so the tests point it at a local listener.
        /// </summary>
        public string CheckUrl { get; set; } = ConfigurationManager.AppSettings["CheckUrl"];

        public RelayCommand AddProxiesCommand { get; private set; }
        public RelayCommand<string> ExportProxiesCommand { get; private set; }
        public RelayCommand<string> ClearProxiesCommand { get; private set; }
        public RelayCommand<string> TestProxiesCommand { get; private set; }

        public MainViewModel()
        {
            AddProxiesCommand = new RelayCommand(() => Messenger.Default.Send(new NotificationMessage("ShowAddProxiesDialog")));
            ExportProxiesCommand = new RelayCommand<string>(ExportProxies);
            ClearProxiesCommand = new RelayCommand<string>(ClearProxies);
            TestProxiesCommand = new RelayCommand<string>(which => TestProxies(which));
            // Any ObservableCollection<ProxyEntry> sent without a token, from any sender, is
            // appended here; the registration is never removed.
            Messenger.Default.Register<ObservableCollection<ProxyEntry>>(this, AddProxiesMessageReceived);
        }

        private void AddProxiesMessageReceived(ObservableCollection<ProxyEntry> proxies)
        {
            foreach (var proxy in proxies)
            {
                Proxies.Add(proxy);
            }
        }

        void ExportProxies(string which)
        {
            // "All" exports every entry and any other value only entries whose Result is "Live",
            // e.g. Live, Dead and untested entries give three lines for "All" and one otherwise.
            string[] lines = Proxies.Where(p => which == "All" || p.Result == "Live").Select(p => p.ToString()).ToArray();
            Messenger.Default.Send(lines, "EXPORT_VM_WIN");
        }

        void ClearProxies(string which)
        {
            // "All" removes everything and any other value only "Dead" entries; ToList takes a
            // snapshot first, because removing from Proxies while the Where still enumerates it
            // would throw.
            foreach (var proxy in Proxies.Where(p => which == "All" || p.Result == "Dead").ToList())
            {
                Proxies.Remove(proxy);
            }
        }

        public Task TestProxies(string which)
        {
            // "All" retests every entry and any other value only those with Tested false; the
            // returned task completes once every per-entry task has finished.
            var entries = Proxies.Where(p => which == "All" || !p.Tested).ToList();
            return Task.WhenAll(entries.Select(entry => Task.Run(() => TestProxy(entry))));
        }

        void TestProxy(ProxyEntry entry)
        {
            try
            {
                using (var request = new HttpRequest())
                {
                    // entry.ToString() yields "host:port" or "host:port:user:pass", the two shapes
                    // ProxyClient.Parse splits on colons.
                    request.Proxy = ProxyClient.Parse(ProxyType.HTTP, entry.ToString());
                    request.ConnectTimeout = 5000;
                    // Ping counts connecting plus reading the whole answer, in milliseconds.
                    var stopwatch = Stopwatch.StartNew();
                    string body = request.Get(CheckUrl).ToString();
                    entry.Ping = stopwatch.ElapsedMilliseconds;
                    // The JSON reader maps the object to an XML root with one child per member; a
                    // missing "country" or "isp" member gives null, since casting a null XElement
                    // to string gives null.
                    var reader = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(body), XmlDictionaryReaderQuotas.Max);
                    XElement json = XElement.Load(reader);
                    entry.Country = (string)json.Element("country");
                    entry.Provider = (string)json.Element("isp");
                    entry.Result = "Live";
                }
            }
            catch (Exception)
            {
                // Any failure (bad address, timeout, non-200 status, unreadable JSON) marks the
                // entry Dead with Ping -1.
                entry.Ping = -1;
                entry.Result = "Dead";
            }
            // Set after both outcomes, so a later run that skips tested entries passes over this
            // one.
            entry.Tested = true;
        }
    }
}
