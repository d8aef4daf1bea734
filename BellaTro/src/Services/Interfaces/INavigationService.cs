/*
 * Declares app navigation: replacing the main page with login, home or update, and pushing or
 * popping pages, modals and popups chosen by view model type.
 */
using Autofac.Core;
using BellaTro.ViewModels;
using System.Threading.Tasks;

namespace BellaTro.Services.Interfaces
{
    public interface INavigationService
    {
        void ChangeMainPageToLogin();
        void ChangeMainPageToHome();
        void ChangeMainPageToUpdate();
        /// <summary>
        /// Takes separate Autofac Parameter arrays for the view model and for the view; both are
        /// optional and default to null.
        /// </summary>
        Task PushAsync<TViewModel>(bool animated = false, Parameter[] viewModelParameters = null, Parameter[] viewParameters = null) where TViewModel : ViewModelBase;
        /// <summary>
        /// Unlike PushAsync, animated has no default here.
        /// </summary>
        Task PushModalAsync<TViewModel>(bool animated, Parameter[] viewModelParameters = null, Parameter[] viewParameters = null) where TViewModel : ViewModelBase;
        Task PushPopupAsync<TViewModel>(bool animated, Parameter[] viewModelParameters = null, Parameter[] viewParameters = null) where TViewModel : ViewModelBase;
        Task PopAsync(bool animated = false);
        Task PopModalAsync(bool animated = false);
        Task PopPopupAsync(bool animated = false);
        Task PopToRootAsync(bool animated = false);
    }
}
