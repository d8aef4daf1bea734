/*
 * Static extension helpers used across the app. They toggle a page's navigation bar and its iOS
 * safe-area setting, build a text report from an exception, and convert between a memory stream, a
 * base64 data URI and an ImageSource. SerializeToStringContent turns any object into JSON HTTP
 * content, which the request models use as their body.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace BellaTro.Helpers
{
    public static class Extensions
    {
        public static void HideNavigationBar(this Page _page) => NavigationPage.SetHasNavigationBar(_page, false);

        public static void ShowNavigationBar(this Page _page) => NavigationPage.SetHasNavigationBar(_page, true);

        public static void IOSUseSafeAreaLayoutGuide(this Page _page) => Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(_page.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

        public static void IOSRemoveSafeAreaLayoutGuide(this Page _page) => Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(_page.On<Xamarin.Forms.PlatformConfiguration.iOS>(), false);

        /// <summary>
        /// The caller attributes fill in the method name, file path and line number from the call
        /// site. The result is CRLF-separated text stamped with the UTC time, and it is only
        /// returned, never written anywhere.
        /// </summary>
        public static string LogException(this Exception ex, [CallerMemberName] string MethodName = null, [CallerFilePath] string FilePath = null, [CallerLineNumber] int? LineNumber = null) =>
            "BellaTro Error\r\n" +
            string.Format("Time: {0} UTC\r\n", DateTime.UtcNow) +
            "Method Name: " + MethodName + "\r\nFile Path: " + FilePath + "\r\n" + string.Format("Line Number: {0}\r\n", LineNumber) +
            string.Format("Exception Type: {0}\r\n", ex.GetType()) + "Message: " + ex.Message + "\r\n" +
            string.Format("Inner Exception: {0}\r\n", ex.InnerException) + "Stack Trace: " + ex.StackTrace;

        /// <summary>
        /// ToArray copies the whole buffer whatever the stream's Position is. For example, the
        /// Extension "png" gives "data:image/png;base64,...".
        /// </summary>
        public static string ToBase64Image(this MemoryStream ImageStream, string Extension) => "data:image/" + Extension + ";base64," + Convert.ToBase64String(ImageStream.ToArray());

        public static ImageSource ToImageSource(this string Base64EncodedImage)
        {
            // Only a string starting with "data:image/" and containing ";base64," is cut to the
            // text after its first comma. For example, "data:image/png;base64,QUJD" becomes
            // "QUJD". A bare base64 string passes through unchanged, and a null string throws
            // here.
            if (Base64EncodedImage.StartsWith("data:image/", StringComparison.CurrentCulture) && Base64EncodedImage.Contains(";base64,"))
                Base64EncodedImage = Base64EncodedImage.Substring(Base64EncodedImage.IndexOf(',') + 1);
            // Decoding runs inside the stream factory, so bad base64 throws a FormatException when
            // the image is loaded, not when this method is called.
            return ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(Base64EncodedImage)));
        }

        /// <summary>
        /// The body is UTF-8 JSON labelled application/json. StringContent derives from
        /// ByteArrayContent, so it fits APIRequestModelBase.Content.
        /// </summary>
        public static StringContent SerializeToStringContent(this object ObjectToSerialize) => new StringContent(JsonConvert.SerializeObject(ObjectToSerialize), Encoding.UTF8, "application/json");
    }
}
