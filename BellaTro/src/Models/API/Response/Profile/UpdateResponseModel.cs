/*
 * Profile-update reply whose Profile holds the saved data alongside the common envelope.
 */
namespace BellaTro.Models.API.Response.Profile
{
    public class UpdateResponseModel : APIResponseModelBase
    {
        public ProfileModel Profile { get; set; }
    }
}
