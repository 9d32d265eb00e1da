/*
 * Code-behind for the dialog that takes new proxies; it only loads its XAML markup.
 */
using System.Windows;

namespace LiveProxiesMVVM.View
{
    public partial class AddProxiesWindow : Window
    {
        public AddProxiesWindow()
        {
            InitializeComponent();
        }
    }
}
