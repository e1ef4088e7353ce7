/*
 * Defines an inspection or checklist template, stored as a sqlite-net row with the ModelEntity
 * audit members and its own Json.NET converter. It sits at the top of a tree: InspectionPage rows
 * point to it through InspectionId, sections point to pages, and questions point to sections.
 * InspectionResult, InspectionQuestionChoice, Inventory and Task collections hang off it as
 * Ignore-marked lists. VersionNumber, IsLatestVersion, Active, Published, IsChecklist and
 * IsCustomerSurvey classify the template. Only scalar columns are persisted; every collection and
 * the SourceWarehouse object are left null by sqlite-net until other code assigns them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(Inspection_JsonConverter))]
    public class Inspection: ModelEntity
    {
        /// <summary>
        /// nameof yields the literals "Inspection" and "IsChecklist". These match sqlite-net's
        /// default table and column names because neither the class nor the property carries a
        /// Table or Column attribute. Renaming either member changes these strings with it, so SQL
        /// built from them stays in step.
        /// </summary>
        public const string TABLE_NAME = nameof(Inspection);
        public const string COLUMN_IS_CHECKLIST = nameof(IsChecklist);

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
        public Boolean? Active
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 1000.
        /// </summary>
        [JsonIgnore]
        public const Int32 DESCRIPTION_MAXLENGTH = 1000;
        public String Description
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 EXTERNALID_MAXLENGTH = 100;
        /// <summary>
        /// ExternalId and InspectionLinkId are string foreign keys, unlike the Int32? keys further
        /// down.
        /// </summary>
        [ForeignKey]
        public String ExternalId
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 250.
        /// </summary>
        [JsonIgnore]
        public const Int32 EXTERNALNUMBER_MAXLENGTH = 250;
        public String ExternalNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 36.
        /// </summary>
        [JsonIgnore]
        public const Int32 INSPECTIONLINKID_MAXLENGTH = 36;
        [ForeignKey]
        public String InspectionLinkId
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 250.
        /// </summary>
        [JsonIgnore]
        public const Int32 INSPECTIONNAME_MAXLENGTH = 250;
        [Required]
        public String InspectionName
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 150.
        /// </summary>
        [JsonIgnore]
        public const Int32 INSPECTIONNUMBER_MAXLENGTH = 150;
        [Required]
        public String InspectionNumber
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionPage> InspectionPage
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionQuestionChoice> InspectionQuestionChoice
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionResult> InspectionResult
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<Inventory> Inventory
        {
            get;
            set;
        }
        /// <summary>
        /// Like the other Required flags, IsChecklist is Boolean?, so a NULL column reads back as
        /// null. A test such as IsChecklist == true treats null the same as false.
        /// </summary>
        [Required]
        public Boolean? IsChecklist
        {
            get;
            set;
        }
        [Required]
        public Boolean? IsCustomerSurvey
        {
            get;
            set;
        }
        [Required]
        public Boolean? IsLatestVersion
        {
            get;
            set;
        }
        [Required]
        public Boolean? IsMain
        {
            get;
            set;
        }
        /// <summary>
        /// LastIntegratedDateTime is nullable and holds null when no value has been stored.
        /// DeletedDateTime is the only other nullable timestamp in this class.
        /// </summary>
        public DateTime? LastIntegratedDateTime
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = -1.
        /// </summary>
        [JsonIgnore]
        public const Int32 NOTES_MAXLENGTH = -1;
        public String Notes
        {
            get;
            set;
        }
        [Required]
        public Boolean? PayCommission
        {
            get;
            set;
        }
        /// <summary>
        /// Price is a nullable Double and is not Required, so null and 0 are distinct states.
        /// </summary>
        public Double? Price
        {
            get;
            set;
        }
        [Required]
        public Boolean? Published
        {
            get;
            set;
        }
        /// <summary>
        /// ReportId and SACId have no object references in this class, so only their ids are
        /// available from it.
        /// </summary>
        [ForeignKey]
        public Int32? ReportId
        {
            get;
            set;
        }
        [ForeignKey]
        public Int32? SACId
        {
            get;
            set;
        }
        [Required]
        public Boolean? ShowInPortal
        {
            get;
            set;
        }
        [ForeignKey]
        public Int32? SourceWarehouseId
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<Task> Task
        {
            get;
            set;
        }
        [Required]
        public Boolean? Taxable
        {
            get;
            set;
        }
        [Required]
        public Int32? VersionNumber
        {
            get;
            set;
        }
        /// <summary>
        /// SourceWarehouse pairs with SourceWarehouseId. The id is persisted and the object is not,
        /// and setting one does not update the other.
        /// </summary>
        [Ignore]
        public Warehouse SourceWarehouse
        {
            get;
            set;
        }
    }
}
