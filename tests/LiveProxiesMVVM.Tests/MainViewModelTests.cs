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
    }
}
