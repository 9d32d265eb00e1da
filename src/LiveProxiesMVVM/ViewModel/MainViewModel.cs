using System.Collections.ObjectModel;
using System.Linq;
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
        public RelayCommand<string> ExportProxiesCommand { get; private set; }
        public RelayCommand<string> ClearProxiesCommand { get; private set; }

        public MainViewModel()
        {
            AddProxiesCommand = new RelayCommand(() => Messenger.Default.Send(new NotificationMessage("ShowAddProxiesDialog")));
            ExportProxiesCommand = new RelayCommand<string>(ExportProxies);
            ClearProxiesCommand = new RelayCommand<string>(ClearProxies);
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
            string[] lines = Proxies.Where(p => which == "All" || p.Result == "Live").Select(p => p.ToString()).ToArray();
            Messenger.Default.Send(lines, "EXPORT_VM_WIN");
        }

        void ClearProxies(string which)
        {
            foreach (var proxy in Proxies.Where(p => which == "All" || p.Result == "Dead").ToList())
            {
                Proxies.Remove(proxy);
            }
        }
    }
}
