/*
 * Code-behind for the dialog that exports proxies; it only loads its XAML markup.
 */
using System.Windows;

namespace LiveProxiesMVVM.View
{
    public partial class ExportProxiesWindow : Window
    {
        public ExportProxiesWindow()
        {
            InitializeComponent();
        }
    }
}
