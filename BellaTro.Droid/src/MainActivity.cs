using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BellaTro.Droid
{
    /// <summary>
    /// The app's start on Android: readies Xamarin.Forms and the popup plugin, then shows the
    /// shared app.
    /// </summary>
    [Activity(Label = "BellaTro", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Forms.Init(this, savedInstanceState);
            Rg.Plugins.Popup.Popup.Init(this);

            LoadApplication(new App());
        }
    }
}
