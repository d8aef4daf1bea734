/*
 * One error entry in a response, pairing a numeric code with its message text.
 */
namespace BellaTro.Models.API.Response
{
    public class APIErrorModelBase
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
