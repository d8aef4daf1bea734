// Stand-in for Xamarin.Essentials.Launcher: the device opens http and https addresses in its
// browser, which here records them for the screen; it has no app for any other scheme.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>The addresses the device was asked to open, oldest first.</summary>
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>Whether the device has a browser; without one it can open nothing.</summary>
        public static bool HasBrowser { get; set; } = true;

        public static Task<bool> CanOpenAsync(string uri) => CanOpenAsync(new Uri(uri));

        public static Task<bool> CanOpenAsync(Uri uri) =>
            Task.FromResult(HasBrowser && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps));

        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static async Task OpenAsync(Uri uri)
        {
            if (!await CanOpenAsync(uri))
                throw new NotSupportedException("No app on the device can open " + uri.Scheme + " addresses.");
            OpenedUris.Add(uri);
        }
    }
}
