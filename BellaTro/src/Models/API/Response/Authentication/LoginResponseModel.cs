/*
 * Login reply that adds an authorization token and a refresh token, each with its expiry.
 */
namespace BellaTro.Models.API.Response.Authentication
{
    public class LoginResponseModel : APIResponseModelBase
    {
        public TokenModel Authorization { get; set; }
        public TokenModel Refresh { get; set; }
    }
}
