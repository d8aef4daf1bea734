/*
 * Pairs the numeric id used by ProfileModel.StateId and the profile requests with the state's
 * display name.
 */
namespace BellaTro.Models.API
{
    public class StateModel
    {
        public int StateId { get; set; }
        public string StateName { get; set; }
    }
}
