using BellaTro.Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Loads the shared styles, then lets the bootstrapper build the container and show the
        /// splash page.
        /// </summary>
        public App()
        {
            InitializeComponent();

            new Bootstrapper(this).Run();
        }
    }
}
