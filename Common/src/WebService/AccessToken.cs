/*
 * Maps the claims of a decoded session access token's JSON payload onto properties, converting the
 * expiry and authorization times with UnixDateTimeConverter.
 */
using System;
using Common.JsonConverters;
using Newtonsoft.Json;

namespace Common.WebService
{
    public class AccessToken : IAccessToken
    {
        [JsonProperty("uid")] public int UID { get; set; }
        
        [JsonProperty("cid")] public int CID { get; set; }
        
        [JsonProperty("session")] public string SessionToken { get; set; }
        
        [JsonProperty("exp"), JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime ExpirationTime { get; set; }
        
        [JsonProperty("auth_time"), JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime AuthorizationTime { get; set; }
        
        /// <summary>
        /// Expects the already decoded JSON text. Claims absent from it keep default values such as
        /// 0 or null.
        /// </summary>
        public static AccessToken Deserialize(string decodedToken)
        {
            return JsonConvert.DeserializeObject<AccessToken>(decodedToken);
        }
    }
}
