/*
 * Builds a body-less GET for the profile-picture URI, tagged as needing the authorization token.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Profile
{
    public class PictureRequestModel : APIRequestModelBase
    {
        public PictureRequestModel() : base(HttpMethod.Get, NetworkConstants.GetApiProfilePictureUri(), null, ESITokenTypes.Authorization) { }
    }
}
