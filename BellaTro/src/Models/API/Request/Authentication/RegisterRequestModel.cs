/*
 * Builds the registration POST, which needs no token. All sixteen arguments go into one anonymous
 * object serialized as the JSON body.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Authentication
{
    public class RegisterRequestModel : APIRequestModelBase
    {
        /// <summary>
        /// The parameter names become the JSON keys, so renaming one changes the request. The
        /// picture key here is Base64ProfilePicture, not ProfileModel's ProfilePictureBase64.
        /// </summary>
        public RegisterRequestModel(string Username, string Password, string Base64ProfilePicture, string EmailAddress, string FirstName, string LastName, string HouseNumber, string StreetName, string City, int StateId, string ZipCode, bool AvailableMornings, bool AvailableOvernight, bool HaveDressAttire, bool Operations, bool DCJSCertified) :
            base(HttpMethod.Post, NetworkConstants.GetApiAuthenticationRegisterUserUri(), new { Username, Password, Base64ProfilePicture, EmailAddress, FirstName, LastName, HouseNumber, StreetName, City, StateId, ZipCode, AvailableMornings, AvailableOvernight, HaveDressAttire, Operations, DCJSCertified }.SerializeToStringContent(), ESITokenTypes.None) { }
    }
}
