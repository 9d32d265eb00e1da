/*
 * xUnit tests that drive MainViewModel only through its commands, its Proxies collection and
 * Messenger.Default, as the windows would. Each test builds its own view model, but registrations
 * are never removed, so earlier view models and handlers stay subscribed for the rest of the run.
 * The proxy test serves a loopback port with an HttpListener that acts as both proxy and check
 * service, so no outside network is needed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using LiveProxiesMVVM.ViewModel;
using LiveProxiesWpf.Model;
using Xunit;

namespace LiveProxiesMVVM.Tests
{
    // One class: the tests share Messenger.Default, so they must not run side by side.
    public class MainViewModelTests
    {
        /// <summary>
        /// Builds a loopback entry; its user "u" and pass "p" show in ToString only when
        /// credentials is true, and the default Result of a single space counts as neither Live nor
        /// Dead.
        /// </summary>
        static ProxyEntry Entry(string port, string result = " ", bool credentials = false)
        {
            return new ProxyEntry { Address = "127.0.0.1", Port = port, User = "u", Pass = "p", HasCredentials = credentials, Result = result };
        }

        [Fact]
        public void AddShowsTheDialogAndListsTheSubmittedProxies()
        {
            var viewModel = new MainViewModel();
            var notifications = new List<string>();
            // Registering after construction still works, because the notification is only sent
            // when the command runs.
            Messenger.Default.Register<NotificationMessage>(this, msg => notifications.Add(msg.Notification));

            viewModel.AddProxiesCommand.Execute(null);
            // Plays the add dialog handing back its entries; the view model registered for exactly
            // this collection type.
            Messenger.Default.Send(new ObservableCollection<ProxyEntry> { Entry("80"), Entry("81", credentials: true) });

            Assert.Contains("ShowAddProxiesDialog", notifications);
            // Order is kept, and only the second entry carries ":u:p" because only it has
            // credentials.
            Assert.Equal(new[] { "127.0.0.1:80", "127.0.0.1:81:u:p" }, viewModel.Proxies.Select(p => p.ToString()));
        }

        [Fact]
        public void ExportAndClearTakeAllOrTheLiveOrDeadEntries()
        {
            var viewModel = new MainViewModel();
            // One Live entry with credentials, one Dead and one untested, so each filter picks a
            // different set.
            foreach (var entry in new[] { Entry("80", "Live", true), Entry("81", "Dead"), Entry("82") })
            {
                viewModel.Proxies.Add(entry);
            }
            var sent = new List<string[]>();
            // The token must equal the "EXPORT_VM_WIN" that ExportProxies sends with, or nothing
            // is delivered here.
            Messenger.Default.Register<string[]>(this, "EXPORT_VM_WIN", sent.Add);

            viewModel.ExportProxiesCommand.Execute("All");
            // Any value other than "All" filters to Live entries; "Live" is just the value the
            // window would pass.
            viewModel.ExportProxiesCommand.Execute("Live");
            Assert.Equal(new[] { "127.0.0.1:80:u:p", "127.0.0.1:81", "127.0.0.1:82" }, sent[0]);
            Assert.Equal(new[] { "127.0.0.1:80:u:p" }, sent[1]);

            viewModel.ClearProxiesCommand.Execute("Dead");
            // Only port 81 was Dead; the untested 82 survives a "Dead" clear.
            Assert.Equal(new[] { "80", "82" }, viewModel.Proxies.Select(p => p.Port));
            viewModel.ClearProxiesCommand.Execute("All");
            Assert.Empty(viewModel.Proxies);
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port, which is released again so that
        /// nothing listens on it until the test starts a listener there or uses it as an
        /// unreachable proxy.
        /// </summary>
        static string FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            string port = ((IPEndPoint)socket.LocalEndpoint).Port.ToString();
            socket.Stop();
            return port;
        }

        [Fact]
        public async Task TestFillsAnsweringProxiesAndMarksTheOthersDead()
        {
            string port = FreePort();
            using (var listener = new HttpListener())
            {
                // Both the proxy (it answers the absolute-form GET itself) and the check service.
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                // Serves requests until disposing the listener makes GetContext throw, which ends
                // the loop.
                _ = Task.Run(() =>
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        // Only a request carrying Basic credentials for "u:p" gets 200; any other
                        // gets 407, which the HttpRequest stub turns into an exception and so a
                        // Dead entry.
                        bool authorized = context.Request.Headers["Proxy-Authorization"] == "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("u:p"));
                        // The body carries the "country" and "isp" members that TestProxy reads.
                        byte[] body = Encoding.UTF8.GetBytes("{\"country\":\"Testland\",\"isp\":\"Test ISP\"}");
                        context.Response.StatusCode = authorized ? 200 : 407;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                // The check URL points back at the same listener, which receives the absolute-form
                // GET the stub writes to its "proxy".
                var viewModel = new MainViewModel { CheckUrl = "http://127.0.0.1:" + port + "/json" };
                // live sends credentials and gets 200, unauthorized sends none and gets 407, and
                // unreachable points at a freed port where the connect fails.
                ProxyEntry live = Entry(port, credentials: true), unauthorized = Entry(port), unreachable = Entry(FreePort());
                ProxyEntry tested = Entry(port, "Dead", true);
                // Already tested, so a run that skips tested entries must leave it untouched.
                tested.Tested = true;
                foreach (var entry in new[] { live, unauthorized, unreachable, tested })
                {
                    viewModel.Proxies.Add(entry);
                }

                // "Untested" is not "All", so only the three entries with Tested false are
                // checked.
                await viewModel.TestProxies("Untested");

                Assert.Equal(new object[] { "Live", "Testland", "Test ISP", true }, new object[] { live.Result, live.Country, live.Provider, live.Tested });
                Assert.True(live.Ping >= 0);
                // Both failure paths end the same way: Dead, Ping -1 and Tested; the -1.0 is
                // compared with the boxed Ping, so their numeric types have to match.
                Assert.All(new[] { unauthorized, unreachable }, dead => Assert.Equal(new object[] { "Dead", -1.0, true }, new object[] { dead.Result, dead.Ping, dead.Tested }));
                // The skipped entry keeps its Dead result and its placeholder country of a single
                // space.
                Assert.Equal(new object[] { "Dead", " " }, new object[] { tested.Result, tested.Country });
            }
        }
    }
}
