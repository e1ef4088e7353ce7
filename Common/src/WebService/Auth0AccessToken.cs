/*
 * Maps a decoded access token whose user and session claims use namespaced claim names, and reads
 * the issued-at claim as AuthorizationTime. Unlike AccessToken, it has no company ID.
 */
using System;
using Common.JsonConverters;
using Newtonsoft.Json;

namespace Common.WebService
{
    public class Auth0AccessToken : IAccessToken
    {
        [JsonProperty("https://lorritro10.com/uid")] public int UID { get; set; }
        
        [JsonProperty("https://lorritro10.com/sid")] 
        public string SessionToken { get; set; }
        
        [JsonProperty("exp"), JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime ExpirationTime { get; set; }
        
        [JsonProperty("iat"), JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime AuthorizationTime { get; set; }
        
        /// <summary>
        /// Takes the decoded JSON payload text, not the encoded token.
        /// </summary>
        public static Auth0AccessToken Deserialize(string decodedToken)
        {
            return JsonConvert.DeserializeObject<Auth0AccessToken>(decodedToken);
        }
    }
}
