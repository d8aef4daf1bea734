/*
 * Response envelope that every response model here inherits: a success flag, a message and a list
 * of errors. Errors stays null unless set.
 */
using System.Collections.Generic;

namespace BellaTro.Models.API.Response
{
    public class APIResponseModelBase
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public List<APIErrorModelBase> Errors { get; set; }
    }
}
