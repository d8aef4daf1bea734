/*
 * Declares user account operations: authentication, registration, login, profile update, password
 * reset, logout, and loading then reading the profile and the state list.
 */
using BellaTro.Models.API;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTro.Services.Interfaces
{
    public interface IUserService
    {
        Task<bool> AuthenticateUserAsync();
        /// <summary>
        /// Each result tuple pairs a success flag with a string.
        /// </summary>
        Task<(bool, string)> RegisterUserAsync(ProfileModel Model);
        Task<(bool, string)> LoginUserAsync(string Telephone, string Password);
        Task<(bool, string)> UpdateUserProfileAsync(ProfileModel Model);
        Task<(bool, string)> ResetUserPasswordAsync(string Telephone);

        Task LoadUserProfileAsync();
        Task LoadStatesAsync();

        ProfileModel GetUserProfile();
        List<StateModel> GetStates();

        Task LogoutAsync();
    }
}
