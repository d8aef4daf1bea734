/*
 * Describes one HTTP call: its method, target URI, optional body and the kind of token it needs.
 * Each subclass fixes these through this constructor. The setters are private, so those four
 * values never change after construction.
 */
using BellaTro.Enumerations;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace BellaTro.Models.API.Request
{
    public class APIRequestModelBase
    {
        /// <summary>
        /// Headers starts empty and, unlike the other members, stays open for callers to add
        /// entries.
        /// </summary>
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public HttpMethod Method { get; private set; }
        public Uri Url { get; private set; }
        public ByteArrayContent Content { get; private set; }
        public ESITokenTypes TokenType { get; private set; }

        public APIRequestModelBase(HttpMethod Method, Uri Url, ByteArrayContent Content, ESITokenTypes TokenType)
        {
            this.Method = Method;
            this.Url = Url;
            this.Content = Content;
            this.TokenType = TokenType;
        }
    }
}
