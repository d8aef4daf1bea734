/*
 * Registration reply that carries the created profile alongside the common envelope.
 */
namespace BellaTro.Models.API.Response.Authentication
{
    public class RegisterResponseModel : APIResponseModelBase
    {
        public ProfileModel Profile { get; set; }
    }
}
