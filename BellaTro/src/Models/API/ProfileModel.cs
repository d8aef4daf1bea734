/*
 * Holds a user's profile: credentials, contact and address fields, availability and qualification
 * flags, and the picture as a base64 string.
 */
namespace BellaTro.Models.API
{
    public class ProfileModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string HouseNumber { get; set; }
        public string StreetName { get; set; }
        public string City { get; set; }
        /// <summary>
        /// StateId is a non-nullable int, so it reads 0 when not set. It pairs with
        /// StateModel.StateId.
        /// </summary>
        public int StateId { get; set; }
        public string ZipCode { get; set; }
        public bool AvailableMornings { get; set; }
        public bool AvailableOvernight { get; set; }
        public bool HaveDressAttire { get; set; }
        public bool Operations { get; set; }
        public bool DCJSCertified { get; set; }
        /// <summary>
        /// ToImageSource accepts either a data URI or bare base64, so it can display this value in
        /// either form.
        /// </summary>
        public string ProfilePictureBase64 { get; set; }
    }
}
