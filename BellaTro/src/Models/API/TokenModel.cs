/*
 * A token string with its expiry. Expiration is non-nullable, so it reads DateTime.MinValue when
 * unset.
 */
using System;

namespace BellaTro.Models.API
{
    public class TokenModel
    {
        public string Token { get; set; }
        public DateTime Expiration { get; set; }
    }
}
