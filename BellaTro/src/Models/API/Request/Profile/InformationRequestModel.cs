/*
 * Builds a body-less GET for the profile-information URI, tagged as needing the authorization
 * token.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Profile
{
    public class InformationRequestModel : APIRequestModelBase
    {
        public InformationRequestModel() : base(HttpMethod.Get, NetworkConstants.GetApiProfileInformationUri(), null, ESITokenTypes.Authorization) { }
    }
}
