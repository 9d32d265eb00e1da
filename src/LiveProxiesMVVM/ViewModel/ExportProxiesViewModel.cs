/*
 * Backs the export dialog. It receives a string array under the token "EXPORT_WIN_VM", joins it
 * into ExportMessage, and SaveProxies writes that text to a .txt file the user chooses. If no
 * message has arrived, the file holds an empty string.
 */
using System.IO;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Leaf.xNet;
using LiveProxiesWpf.Model;
using Microsoft.Win32;


namespace LiveProxiesMVVM.ViewModel
{
    public class ExportProxiesViewModel : ViewModelBase
    {
        private string exportMessage = "";
        public string ExportMessage
        {
            get { return exportMessage; }
            // Set raises PropertyChanged only when the new value differs from the old one.
            set { Set(() => ExportMessage, ref exportMessage, value); }
        }


        public string Title { get; set; }
        public RelayCommand<Window> CloseWindowCommand { get; private set; }
        public RelayCommand SaveProxiesCommand { get; private set; }

        public ExportProxiesViewModel()
        {
            Title = "Export proxies";
            CloseWindowCommand = new RelayCommand<Window>(CloseWindow);
            SaveProxiesCommand = new RelayCommand(SaveProxies);
            // Lines are only received if this view model exists before the main window sends them.
            Messenger.Default.Register<string[] >(this, "EXPORT_WIN_VM", ExportProxiesMessageReceived);
        }

        private void ExportProxiesMessageReceived(string[] msg)
        {
            // The lines are joined with "\n" alone, so {"a:1", "b:2"} is saved as "a:1\nb:2" with
            // no carriage returns.
            ExportMessage = string.Join("\n", msg);
        }

        void CloseWindow(Window window)
        {
            if (window != null)
                window.Close();
        }

        void SaveProxies()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Text files (*.txt)|*.txt";
            saveFileDialog.FileName = "ExportedProxies";
            // ShowDialog returns bool?, so a cancel (false) and null are both treated as not
            // saving.
            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    File.WriteAllText(saveFileDialog.FileName, exportMessage);
                    MessageBox.Show("Successfully saved to\n" + saveFileDialog.FileName, "File saved");
                }
                catch
                {
                    MessageBox.Show("Error saving to\n" + saveFileDialog.FileName, "Error");
                }
            }
        }
    }
}
