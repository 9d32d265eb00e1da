using System.Windows;

namespace LiveProxiesMVVM
{
    public partial class App : Application
    {
    }
}
