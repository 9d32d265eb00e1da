using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using LiveProxiesWpf.Model;


namespace LiveProxiesMVVM.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        public ObservableCollection<ProxyEntry> Proxies { get; } = new ObservableCollection<ProxyEntry>();

        public RelayCommand AddProxiesCommand { get; private set; }

        public MainViewModel()
        {
            AddProxiesCommand = new RelayCommand(() => Messenger.Default.Send(new NotificationMessage("ShowAddProxiesDialog")));
            Messenger.Default.Register<ObservableCollection<ProxyEntry>>(this, AddProxiesMessageReceived);
        }

        private void AddProxiesMessageReceived(ObservableCollection<ProxyEntry> proxies)
        {
            foreach (var proxy in proxies)
            {
                Proxies.Add(proxy);
            }
        }
    }
}
