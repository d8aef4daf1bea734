using BellaTro.Enumerations;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BellaTro.Services.Interfaces
{
    public interface IDisplayService
    {
        Task DisplayAlertAsync(string title, string message, string cancel);
        Task<bool> DisplayAlertAsync(string title, string message, string accept, string cancel);
        Task<string> DisplayActionSheetAsync(string title, string cancel, string destruction, params string[] buttons);
        Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null,
            int maxLength = -1, Keyboard keyboard = null);
        /// <summary>
        /// Shows a toast popup with an icon and a message; it closes on a tap or after the
        /// duration.
        /// </summary>
        Task DisplayToastNotification(ToastImageTypes imageType, string message, TimeSpan? duration = null);
    }
}
