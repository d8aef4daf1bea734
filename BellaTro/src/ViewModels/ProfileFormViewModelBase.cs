using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BellaTro.Helpers;
using BellaTro.Models.API;
using BellaTro.Services.Interfaces;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BellaTro.ViewModels
{
    /// <summary>
    /// The profile form shared by registration and the profile tab: the fields, the state picker
    /// and the profile photo picked from the gallery.
    /// </summary>
    public abstract class ProfileFormViewModelBase : ViewModelBase
    {
        #region -- Public Properties --

        ProfileModel _UserProfile;
        /// <summary>
        /// StateId holds the state picker's index here, not the API's state id.
        /// </summary>
        public ProfileModel UserProfile
        {
            get => _UserProfile;
            set
            {
                if (!SetProperty(ref _UserProfile, value))
                    return;

                ProfilePictureImageSource = (value.ProfilePictureBase64 ?? Constants.Constants.USERAVATAR).ToImageSource();
            }
        }

        public List<string> StateNameList { get; }

        ImageSource _ProfilePictureImageSource;
        public ImageSource ProfilePictureImageSource
        {
            get => _ProfilePictureImageSource;
            set => SetProperty(ref _ProfilePictureImageSource, value);
        }

        bool _IsBusy;
        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }

        #endregion

        #region -- Constructor --

        protected ProfileFormViewModelBase(IUserService userService)
        {
            // The names are listed before the profile is bound, so the picker has its items when
            // it reads the selected index.
            StateNameList = userService.GetStates().Select(State => State.StateName).ToList();

            Commands.Add("PickPhotoCommand", new Command(async _ => await PickPhotoAsync()));
        }

        #endregion

        #region -- Protected helpers --

        /// <summary>
        /// The user service raises the state id of the model it sends to the API value, so it
        /// gets a copy and the form keeps the picker index.
        /// </summary>
        protected ProfileModel CopyUserProfile() =>
            JsonConvert.DeserializeObject<ProfileModel>(JsonConvert.SerializeObject(UserProfile));

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// A cancelled pick leaves the current photo.
        /// </summary>
        async Task PickPhotoAsync()
        {
            var Photo = await MediaPicker.PickPhotoAsync();
            if (Photo == null)
                return;

            using (var PhotoStream = await Photo.OpenReadAsync())
            using (var ImageStream = new MemoryStream())
            {
                await PhotoStream.CopyToAsync(ImageStream);
                UserProfile.ProfilePictureBase64 = ImageStream.ToBase64Image(Path.GetExtension(Photo.FileName).TrimStart('.'));
            }

            ProfilePictureImageSource = UserProfile.ProfilePictureBase64.ToImageSource();
        }

        #endregion
    }
}
