// Stand-in for Xamarin.Forms' Android platform start: Forms.Init puts the platform services into
// Xamarin.Forms and registers what the ExportRenderer and Dependency attributes name.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        /// <summary>The activity the app runs in.</summary>
        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Android.Content.Context Context { get; private set; }

        public static void Init(Android.Content.Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices(Looper.MainLooper);
            // Always a phone here; Xamarin.Forms on Android picks the tablet idiom for screens at
            // least 600 units across.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
            // Only exported renderers are registered here; Android's Init also registers exported
            // cells, image source handlers and fonts.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Xamarin.Forms' view of the device: its UI thread, timers, assemblies and sizes.</summary>
    public class AndroidPlatformServices : IPlatformServices
    {
        readonly Looper _looper;

        public AndroidPlatformServices(Looper looper) => _looper = looper;

        public bool IsInvokeRequired => Thread.CurrentThread != _looper.Thread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here; Android's platform services follow the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _looper.Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => _looper.StartTimer(interval, callback);

        public Ticker CreateTicker() => new LooperTicker(_looper);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Large => 22, NamedSize.Title => 24,
            NamedSize.Header => 96, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 17,
        };

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The stand-in device has no isolated storage.");

        public void OpenUriAction(Uri uri) => Xamarin.Essentials.Launcher.OpenAsync(uri);

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>No native control measures here: every view asks for a 44-unit square.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(44, 44));

        class LooperTicker : Ticker
        {
            readonly Looper _looper;
            bool _enabled;

            public LooperTicker(Looper looper) => _looper = looper;

            protected override void EnableTimer()
            {
                _enabled = true;
                _looper.StartTimer(TimeSpan.FromMilliseconds(16), () => { if (_enabled) SendSignals(); return _enabled; });
            }

            protected override void DisableTimer() => _enabled = false;
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }

    public static class ContextExtensions
    {
        public static double FromPixels(this global::Android.Content.Context self, double pixels) => pixels / self.Density;
    }
}
