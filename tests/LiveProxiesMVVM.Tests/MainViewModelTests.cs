using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using LiveProxiesMVVM.ViewModel;
using LiveProxiesWpf.Model;
using Xunit;

namespace LiveProxiesMVVM.Tests
{
    // One class: the tests share Messenger.Default, so they must not run side by side.
    public class MainViewModelTests
    {
        [Fact]
        public void AddShowsTheDialogAndListsTheSubmittedProxies()
        {
            var viewModel = new MainViewModel();
            var notifications = new List<string>();
            Messenger.Default.Register<NotificationMessage>(this, msg => notifications.Add(msg.Notification));

            viewModel.AddProxiesCommand.Execute(null);
            Messenger.Default.Send(new ObservableCollection<ProxyEntry>
            {
                new ProxyEntry { Address = "10.0.0.1", Port = "8080" },
                new ProxyEntry { Address = "10.0.0.2", Port = "3128", User = "u", Pass = "p", HasCredentials = true }
            });

            Assert.Contains("ShowAddProxiesDialog", notifications);
            Assert.Equal(new[] { "10.0.0.1:8080", "10.0.0.2:3128:u:p" }, viewModel.Proxies.Select(p => p.ToString()));
        }

        // A live entry with credentials, a dead one without, an untested one.
        static MainViewModel WithTestedProxies()
        {
            var viewModel = new MainViewModel();
            viewModel.Proxies.Add(new ProxyEntry { Address = "10.0.0.1", Port = "80", User = "u", Pass = "p", HasCredentials = true, Result = "Live" });
            viewModel.Proxies.Add(new ProxyEntry { Address = "10.0.0.2", Port = "81", Result = "Dead" });
            viewModel.Proxies.Add(new ProxyEntry { Address = "10.0.0.3", Port = "82" });
            return viewModel;
        }

        [Fact]
        public void ExportSendsAllOrLiveEntriesAsLines()
        {
            var viewModel = WithTestedProxies();
            var sent = new List<string[]>();
            Messenger.Default.Register<string[]>(this, "EXPORT_VM_WIN", sent.Add);

            viewModel.ExportProxiesCommand.Execute("All");
            viewModel.ExportProxiesCommand.Execute("Live");

            Assert.Equal(new[] { "10.0.0.1:80:u:p", "10.0.0.2:81", "10.0.0.3:82" }, sent[0]);
            Assert.Equal(new[] { "10.0.0.1:80:u:p" }, sent[1]);
        }

        [Fact]
        public void ClearRemovesDeadOrAllEntries()
        {
            var viewModel = WithTestedProxies();

            viewModel.ClearProxiesCommand.Execute("Dead");
            Assert.Equal(new[] { "10.0.0.1", "10.0.0.3" }, viewModel.Proxies.Select(p => p.Address));

            viewModel.ClearProxiesCommand.Execute("All");
            Assert.Empty(viewModel.Proxies);
        }
    }
}
