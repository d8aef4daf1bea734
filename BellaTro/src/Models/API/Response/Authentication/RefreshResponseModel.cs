/*
 * Refresh reply with the same shape as the login reply: new authorization and refresh tokens, each
 * with its expiry.
 */
namespace BellaTro.Models.API.Response.Authentication
{
    public class RefreshResponseModel : APIResponseModelBase
    {
        public TokenModel Authorization { get; set; }
        public TokenModel Refresh { get; set; }
    }
}
