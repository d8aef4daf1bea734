/*
 * Profile-information reply whose Profile holds the user's stored data alongside the common
 * envelope.
 */
namespace BellaTro.Models.API.Response.Profile
{
    public class InformationResponseModel : APIResponseModelBase
    {
        public ProfileModel Profile { get; set; }
    }
}
