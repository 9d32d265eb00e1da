/*
 * Hosts the main window and opens the add and export dialogs when MVVM Light messages arrive on
 * the default messenger. A NotificationMessage whose text starts with "ShowAddProxiesDialog" opens
 * the add window. A string array sent under the token "EXPORT_VM_WIN" opens the export window,
 * after the array is passed on under the token "EXPORT_WIN_VM". The window also handles dragging,
 * runs combo-box commands and sizes the grid columns when it loads.
 */
using GalaSoft.MvvmLight.Messaging;
using LiveProxiesWpf.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LiveProxiesMVVM.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // The window itself is the recipient, and the false argument means messages of derived
            // types are not delivered.
            Messenger.Default.Register<NotificationMessage>(this, AddProxiesMessageReceived, false);
            Messenger.Default.Register<string[]>(this, "EXPORT_VM_WIN", ExportProxiesMessageReceived, false);
        }

        private void ExportProxiesMessageReceived(string[] obj)
        {
           ExportProxiesWindow window = new ExportProxiesWindow();
                window.Owner = this;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // The lines are sent after the export window is built and before ShowDialog, which
            // blocks until that dialog closes.
            Messenger.Default.Send<string[]>(obj, "EXPORT_WIN_VM");
            window.ShowDialog();
        }

        void AddProxiesMessageReceived(NotificationMessage msg)
        {
            if(msg.Notification.StartsWith("ShowAddProxiesDialog"))
            {
                AddProxiesWindow window = new AddProxiesWindow();
                window.Owner = this;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.ShowDialog(); 
            }
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            DependencyObject dep = (DependencyObject)sender;
            Window window = Window.GetWindow(dep);
            window.DragMove();
        }

        // Export, Clear and Test: the first item names the combo; another item runs the combo's command (its Tag) with the item's text.
        private void Combo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            if (combo.SelectedIndex > 0)
            {
                ((ICommand)combo.Tag).Execute(((ComboBoxItem)combo.SelectedItem).Content);
                // Going back to index 0 shows the name item again, so the same choice can fire
                // again later. The SelectionChanged event this raises is ignored by the index
                // check.
                combo.SelectedIndex = 0;
            }
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
           
                var columns = ((GridView)listView.View).Columns.Count;
                // Each column gets an equal share, and the last one is 25 narrower. For example, 4
                // columns in an 800-wide list gives 200, 200, 200 and 175.
                double colWidth = listView.ActualWidth / columns;
                for (int i = 0; i < columns; i++)
                {
                    if (i == columns - 1)
                    {
                        colWidth -= 25;
                    }
                    ((GridView)listView.View).Columns[i].Width = colWidth;
                }
        }
    }

  
}
