// Stand-in for Xamarin.Essentials.MediaPicker: the device's gallery holds at most one picture,
// which the next photo pick takes; with none the pick is cancelled and returns null.
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        /// <summary>Path of the picture waiting in the gallery, or null.</summary>
        public static string GalleryPhotoPath { get; set; }

        public static Task<FileResult> PickPhotoAsync()
        {
            var path = GalleryPhotoPath;
            GalleryPhotoPath = null;
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }
}
