/*
 * Maps the JSON claims of a decoded identity token onto typed properties; Deserialize is the entry
 * point and expects the payload JSON text, not the encoded token.
 */
using Common.JsonConverters;
using Newtonsoft.Json;
using System;

namespace Common.WebService
{
    public class Auth0IdentityToken : IIdentityToken
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("nickname")]
        public string Nickname { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// The numeric exp and iat claims are turned into DateTime values by the project's
        /// UnixDateTimeConverter.
        /// </summary>
        [JsonProperty("exp")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime ExpirationTime { get; set; }

        [JsonProperty("iat")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime AuthorizationTime { get; set; }

        [JsonProperty("iss")]
        public string IdentityServerURL { get; set; }

        public static Auth0IdentityToken Deserialize(string decodedToken)
        {
            return JsonConvert.DeserializeObject<Auth0IdentityToken>(decodedToken);
        }
    }
}
