/*
 * Builds a password-reset POST whose JSON body carries only {"Username":...}. It needs no token.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using BellaTro.Helpers;
using System.Net.Http;

namespace BellaTro.Models.API.Request.Authentication
{
    public class ResetPasswordRequestModel : APIRequestModelBase
    {
        public ResetPasswordRequestModel(string Username) : base(HttpMethod.Post, NetworkConstants.GetApiAuthenticationResetPasswordUri(), new { Username }.SerializeToStringContent(), ESITokenTypes.None) { }
    }
}
