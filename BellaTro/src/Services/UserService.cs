using BellaTro.Dependencies;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using BellaTro.Models.API;
using BellaTro.Models.API.Request.Authentication;
using BellaTro.Models.API.Request.Internal;
using BellaTro.Models.API.Request.Profile;
using BellaTro.Models.API.Response;
using BellaTro.Models.API.Response.Authentication;
using BellaTro.Models.API.Response.Internal;
using BellaTro.Models.API.Response.Profile;
using BellaTro.Services.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTro.Services
{
    /// <summary>
    /// Caches the signed-in profile and the list of states in memory. Profile state ids are list
    /// indexes here but one-based ids on the API.
    /// </summary>
    public class UserService : IUserService
    {
        #region Private Members

        //Dependencies
        private readonly INavigationService _navigationService;
        private readonly INetworkService _networkService;
        private readonly ISecurityService _securityService;
        private readonly IKeyboardDependency _keyboardDependency;

        //Caching
        private readonly List<StateModel> StatesList = new List<StateModel>();
        /// <summary>
        /// The StateId of -1 is the unset default. Register and update raise it by one before
        /// sending, so it goes out as 0.
        /// </summary>
        private ProfileModel UserProfile = new ProfileModel() { StateId = -1, ProfilePictureBase64 = Constants.Constants.USERAVATAR};

        #endregion

        #region Constructors

        public UserService(INavigationService navigationService, 
                           INetworkService networkService, 
                           ISecurityService securityService, 
                           IKeyboardDependency keyboardDependency)
        {
            //Set dependencies
            _networkService = networkService;
            _navigationService = navigationService;
            _securityService = securityService;
            _keyboardDependency = keyboardDependency;
        }

        #endregion

        #region Public Core

        /// <summary>
        /// An app that needs updating counts as signed out even when its stored tokens are still
        /// valid.
        /// </summary>
        public async Task<bool> AuthenticateUserAsync()
        {
            //Make sure we have app updated before checking authentication
            if (await _networkService.UpdateRequired())
                return false;

            //Check if token is valid and available
            bool IsValid = await _securityService.IsTokenValidAsync(ESITokenTypes.Authorization);
            // The refresh token is checked only when the authorization token is valid. Both must
            // be valid to return true.
            if (IsValid)
                IsValid = await _securityService.IsTokenValidAsync(ESITokenTypes.Refresh);

            return IsValid;
        }

        /// <summary>
        /// Raises Model.StateId in place, so the caller's model keeps the API value afterwards. For
        /// example, list index 4 is sent as state 5.
        /// </summary>
        public async Task<(bool, string)> RegisterUserAsync(ProfileModel Model)
        {
            try
            {
                //Offset the state by at least one for the API
                Model.StateId++;

                //Set up the request model
                RegisterRequestModel Request = new RegisterRequestModel(Model.Username, Model.Password, Model.ProfilePictureBase64, Model.EmailAddress, Model.FirstName, Model.LastName, Model.HouseNumber,
                                                                        Model.StreetName, Model.City, Model.StateId, Model.ZipCode, Model.AvailableMornings, Model.AvailableOvernight,
                                                                        Model.HaveDressAttire, Model.Operations, Model.DCJSCertified);

                //Send network request
                RegisterResponseModel ResponseModel = await _networkService.SendRequest<RegisterRequestModel, RegisterResponseModel>(Request);
                                                             
                //Validate Incoming Data
                if (ResponseModel == null || !ResponseModel.Success)
                    return (false, ResponseModel.Errors[0].Message);

                //Notify user that we are done
                return (true, "Account registered successfully.");
            }
            catch (Exception ex)
            {
                ex.LogException("RegisterUserAsync");

                return (false, "Unable to register your account at this time.");
            }
        }

        /// <summary>
        /// Any exception returns the same message as bad credentials, so the caller cannot tell a
        /// network failure from a wrong password.
        /// </summary>
        public async Task<(bool, string)> LoginUserAsync(string Telephone, string Password)
        {
            try
            {
                //Set up the request model
                LoginRequestModel Request = new LoginRequestModel(Telephone, Password);

                //Send to server for authentication
                LoginResponseModel ResponseModel = await _networkService.SendRequest<LoginRequestModel, LoginResponseModel>(Request);
                
                //Validate response
                if (ResponseModel == null || !ResponseModel.Success)
                    return (false, ResponseModel == null ? "Invalid username or password." : ResponseModel.Errors[0].Message);

                //Write the authentication secure storage
                await _securityService.SetTokenAsync(ResponseModel.Authorization.Token,
                                                     ResponseModel.Authorization.Expiration,
                                                     ESITokenTypes.Authorization);

                //Write the authentication secure storage
                await _securityService.SetTokenAsync(ResponseModel.Refresh.Token,
                                                     ResponseModel.Refresh.Expiration,
                                                     ESITokenTypes.Refresh);


                // An empty message means success; no text is shown for a login.
                return (true, string.Empty);
            }
            catch (Exception ex)
            {
                ex.LogException("LoginUserAsync");

                return (false, "Invalid username or password.");
            }
        }

        /// <summary>
        /// Like registration, this raises Model.StateId on the caller's model before building the
        /// request.
        /// </summary>
        public async Task<(bool, string)> UpdateUserProfileAsync(ProfileModel Model)
        {
            try
            {
                //Offset the state by at least one for the API
                Model.StateId++;

                //Set up the request model
                UpdateRequestModel Request = new UpdateRequestModel(Model.Username, Model.Password, Model.ProfilePictureBase64, Model.EmailAddress, Model.FirstName, Model.LastName, Model.HouseNumber,
                                                                    Model.StreetName, Model.City, Model.StateId, Model.ZipCode, Model.AvailableMornings, Model.AvailableOvernight,
                                                                    Model.HaveDressAttire, Model.Operations, Model.DCJSCertified);

                //Send network request
                UpdateResponseModel ResponseModel = await _networkService.SendRequest<UpdateRequestModel, UpdateResponseModel>(Request);
                                   
                //Validate the response
                if (ResponseModel == null || !ResponseModel.Success)
                    return (false, ResponseModel.Errors[0].Message);

                //Notify user that we are done
                return (true, "Profile updated successfully.");
            }
            catch (Exception ex)
            {
                ex.LogException("UpdateUserProfileAsync");

                return (false, "Unable to update your profile at this time.");
            }
        }

        /// <summary>
        /// The success message says the new password goes to the account's email, even though the
        /// request carries only the telephone number.
        /// </summary>
        public async Task<(bool, string)> ResetUserPasswordAsync(string Telephone)
        {
            try
            {
                //Set up the request mode
                ResetPasswordRequestModel Request = new ResetPasswordRequestModel(Telephone);

                //Make the request
                APIResponseModelBase ResponseModel = await _networkService.SendRequest<ResetPasswordRequestModel, APIResponseModelBase>(Request);

                //Validate the response
                if (ResponseModel == null || !ResponseModel.Success)
                    return (false, ResponseModel.Errors[0].Message);

                //Notify user that we are done
                return (true, "Your new password has been sent to the email linked to your account.");
            }
            catch (Exception ex)
            {
                ex.LogException("ResetUserPasswordAsync");

                return (false, "Unable to reset your password at this time.");
            }
        }

        /// <summary>
        /// On a null or failed response the previously cached profile stays in place.
        /// </summary>
        public async Task LoadUserProfileAsync()
        {
            //Network call to set profile
            InformationResponseModel ResponseModel = await _networkService.SendRequest<InformationRequestModel, InformationResponseModel>(new InformationRequestModel());

            //Validate the response
            if (ResponseModel != null && ResponseModel.Success)
                UserProfile = ResponseModel.Profile;
        }

        /// <summary>
        /// A failed load leaves the cached list untouched rather than emptying it.
        /// </summary>
        public async Task LoadStatesAsync()
        {
            //Network call the states from the API
            GetStatesResponseModel ResponseModel = await _networkService.SendRequest<GetStatesRequestModel, GetStatesResponseModel>(new GetStatesRequestModel());

            //Validate the response
            if (ResponseModel != null && ResponseModel.Success)
            {
                // The list is cleared and refilled in place because GetStates hands out this same
                // instance, so earlier callers see the new contents.
                StatesList.Clear();
                StatesList.AddRange(ResponseModel.States);
            }
        }

        /// <summary>
        /// Returns a copy of the cached profile with the one-based API state id lowered back to a
        /// list index. For example, state 5 becomes index 4, and the -1 default comes back as -2.
        /// </summary>
        public ProfileModel GetUserProfile()
        {
            //Construct the return model
            ProfileModel Model           = JsonConvert.DeserializeObject<ProfileModel>(JsonConvert.SerializeObject(UserProfile));

            //Downgrade the ID by one so index matches
            Model.StateId--;

            return Model;
        }

        public List<StateModel> GetStates()
        {
            // Returns the cached list itself, so later loads change what callers already hold.
            return StatesList;
        }

        /// <summary>
        /// Resets the profile to the same defaults as the field initializer, so no state from the
        /// previous user remains. Secure storage is cleared before the login page is shown.
        /// </summary>
        public async Task LogoutAsync()
        {
            //Dimiss keyboard completely before logging out
            _keyboardDependency.DismissKeyboard();

            //Set defaults
            UserProfile = new ProfileModel() {StateId = -1, ProfilePictureBase64 = Constants.Constants.USERAVATAR };

            //Logout of vault
            _securityService.ClearSecureStorage();

            //Navigate to login screen
            _navigationService.ChangeMainPageToLogin();
        }

        #endregion
    }
}
