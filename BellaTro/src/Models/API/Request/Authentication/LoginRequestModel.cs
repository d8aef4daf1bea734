/*
 * Builds a login POST whose JSON body comes from an anonymous object, giving
 * {"Username":...,"Password":...}. It needs no token.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Authentication
{
    public class LoginRequestModel : APIRequestModelBase
    {
        public LoginRequestModel(string Username, string Password) : base(HttpMethod.Post, NetworkConstants.GetApiAuthenticationLoginUserUri(), new { Username, Password }.SerializeToStringContent(), ESITokenTypes.None) { }
    }
}
