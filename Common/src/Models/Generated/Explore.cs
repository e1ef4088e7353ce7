/*
 * Stores a titled link, with one Title and one Url per row, as a sqlite-net entity with the
 * ModelEntity audit members and its own Json.NET converter. Both strings are marked Required and
 * have size constants, but the auto-properties accept null or longer text, so these limits are not
 * enforced in this class.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(Explore_JsonConverter))]
    public class Explore: ModelEntity
    {
        [PrimaryKey]
        public override Int32 Id
        {
            get;
            set;
        }
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        public override Boolean IsDeleted
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 500.
        /// </summary>
        [JsonIgnore]
        public const Int32 TITLE_MAXLENGTH = 500;
        [Required]
        public String Title
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 500.
        /// </summary>
        [JsonIgnore]
        public const Int32 URL_MAXLENGTH = 500;
        /// <summary>
        /// Url is a plain string, not System.Uri, so it is neither parsed nor checked for format
        /// here.
        /// </summary>
        [Required]
        public String Url
        {
            get;
            set;
        }
    }
}
