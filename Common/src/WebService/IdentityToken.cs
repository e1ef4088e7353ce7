/*
 * Maps the claims of a decoded identity token's JSON payload to user, company and issuer details,
 * converting its two time claims with UnixDateTimeConverter.
 */
using System;
using Common.JsonConverters;
using Newtonsoft.Json;

namespace Common.WebService
{
    public class IdentityToken : IIdentityToken
    {
        /// <summary>
        /// Name comes from its own claim, separate from fname and lname, and is not built from
        /// them.
        /// </summary>
        [JsonProperty("name")] public string Name { get; set; }
        
        [JsonProperty("lname")] public string LastName { get; set; }

        [JsonProperty("fname")] public string FirstName { get; set; }
        
        [JsonProperty("email")] public string Email { get; set; }
        
        [JsonProperty("uid")] public int UID { get; set; }
        
        [JsonProperty("cid")] public int CID { get; set; }
        
        [JsonProperty("cname")] public string CompanyName { get; set; }
        
        [JsonProperty("cver")] public string CompanyVersion { get; set; }
        
        [JsonProperty("exp"), JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime ExpirationTime { get; set; }
        
        [JsonProperty("auth_time"), JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime AuthorizationTime { get; set; }
        
        [JsonProperty("iss")] public string IdentityServerURL { get; set; }
        
        /// <summary>
        /// Expects decoded JSON text. Missing claims leave UID and CID at 0 and the strings null.
        /// </summary>
        public static IdentityToken Deserialize(string decodedToken)
        {
            return JsonConvert.DeserializeObject<IdentityToken>(decodedToken);
        }
    }
}
