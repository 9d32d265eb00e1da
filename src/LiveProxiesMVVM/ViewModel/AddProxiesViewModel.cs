/*
 * Backs the add-proxies dialog. On submit, the text in SubmissionText is parsed into ProxyEntry
 * objects and sent as an ObservableCollection<ProxyEntry> on the default messenger with no token,
 * and then the window is closed. Both commands get the window as their parameter, do nothing when
 * it is null, and clear SubmissionText before closing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using LiveProxiesWpf.Model;


namespace LiveProxiesMVVM.ViewModel
{
    public class AddProxiesViewModel : ViewModelBase
    {
        public string Title { get; set; }

        public string SubmissionText { get; set; } = "";

        public RelayCommand<Window> SubmitProxiesCommand { get; private set; }
        void SubmitProxies(Window window)
        {
            if (window != null)
            {
                var parsedProxies = ParseProxyInput();
                SubmissionText = "";
                // The collection is sent even when no line parsed, so receivers can get an empty
                // collection.
                Messenger.Default.Send(parsedProxies);              
                window.Close();
            }
        }

        public RelayCommand<Window> CloseWindowCommand { get; private set; }
        void CloseWindow(Window window)
        {
            if (window != null)
            {
                SubmissionText = "";
                window.Close();
            }
        }

        public AddProxiesViewModel()
        {
            Title = "Add proxies";

            SubmitProxiesCommand = new RelayCommand<Window>( SubmitProxies );
            CloseWindowCommand = new RelayCommand<Window>(CloseWindow);
        }

        ObservableCollection<ProxyEntry> ParseProxyInput()
        {
            var proxiesFound = new ObservableCollection<ProxyEntry>();
            // Blank and whitespace-only lines are dropped here. A trailing '\r' left by Windows
            // line endings is removed by the Trim below.
            string[] input = SubmissionText.Split('\n').Where(l => !string.IsNullOrWhiteSpace(l)).ToArray();
            
            for(int i = 0; i < input.Length; i++)
            {
                input[i] = input[i].Trim();
                string[] parts = input[i].Split(':');
                if (parts.Length == 4)
                {
                    proxiesFound.Add(new ProxyEntry
                    {
                        Address = parts[0],
                        Port = parts[1],
                        User = parts[2],
                        Pass = parts[3],
                        HasCredentials = true
                    });
                }
                if (parts.Length == 2)
                {
                    proxiesFound.Add(new ProxyEntry
                    {
                        Address = parts[0],
                        Port = parts[1],
                        User = "None",
                        Pass = "None",
                        HasCredentials = false
                    });
                }
            }
            return proxiesFound;
        }
    }
}
