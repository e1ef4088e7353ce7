/*
 * Records one page within an inspection result. It joins an InspectionResult and an InspectionPage
 * through two required foreign keys, carries an Added flag, and lists the section results beneath
 * it. Besides the InspectionPage and InspectionResult objects, it exposes CreatedUser and
 * LastUpdatedUser Employee references for the inherited CreatedUserId and LastUpdatedUserId. All
 * of these are Ignore-marked and left null by sqlite-net.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(InspectionPageResult_JsonConverter))]
    public class InspectionPageResult: ModelEntity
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
        [Required]
        public Boolean? Added
        {
            get;
            set;
        }
        [Required]
        [ForeignKey]
        public Int32? InspectionPageId
        {
            get;
            set;
        }
        [Required]
        [ForeignKey]
        public Int32? InspectionResultId
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionSectionResult> InspectionSectionResult
        {
            get;
            set;
        }
        /// <summary>
        /// CreatedUser and LastUpdatedUser are not derived from the inherited ids. Code that
        /// changes an id must also update the matching object, or the two will disagree.
        /// </summary>
        [Ignore]
        public Employee CreatedUser
        {
            get;
            set;
        }
        [Ignore]
        public InspectionPage InspectionPage
        {
            get;
            set;
        }
        [Ignore]
        public InspectionResult InspectionResult
        {
            get;
            set;
        }
        [Ignore]
        public Employee LastUpdatedUser
        {
            get;
            set;
        }
    }
}
