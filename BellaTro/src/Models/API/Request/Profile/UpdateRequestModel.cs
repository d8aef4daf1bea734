/*
 * Builds a profile-update POST. It sends the same sixteen JSON keys as registration, but to the
 * update-profile URI and with the authorization token.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Profile
{
    public class UpdateRequestModel : APIRequestModelBase
    {
        /// <summary>
        /// The parameter names become the JSON keys, so they must stay in step with
        /// RegisterRequestModel if both endpoints expect one shape.
        /// </summary>
        public UpdateRequestModel(string Username, string Password, string Base64ProfilePicture, string EmailAddress, string FirstName, string LastName, string HouseNumber, string StreetName, string City, int StateId, string ZipCode, bool AvailableMornings, bool AvailableOvernight, bool HaveDressAttire, bool Operations, bool DCJSCertified) :
            base(HttpMethod.Post, NetworkConstants.GetApiUpdateProfileUri(), new { Username, Password, Base64ProfilePicture, EmailAddress, FirstName, LastName, HouseNumber, StreetName, City, StateId, ZipCode, AvailableMornings, AvailableOvernight, HaveDressAttire, Operations, DCJSCertified }.SerializeToStringContent(), ESITokenTypes.Authorization) { }
    }
}
