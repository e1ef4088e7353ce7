/*
 * Defines one question in an inspection section. It holds the question's label, type, sort order,
 * Required and CanAdd flags, and layout and validation settings. It links upward to
 * InspectionSection and out to QuestionType, CaseSensitivity and an optional
 * InspectionQuestionChoiceList, whose InspectionQuestionChoice rows share that list id.
 * InspectionQuestionResult rows are listed through an Ignore-marked collection. Every navigation
 * member is Ignore-marked, so only the id columns are persisted.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(InspectionQuestion_JsonConverter))]
    public class InspectionQuestion: ModelEntity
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
        public Boolean? CanAdd
        {
            get;
            set;
        }
        /// <summary>
        /// CaseSensitivityId is optional, while QuestionTypeId and InspectionSectionId are
        /// Required.
        /// </summary>
        [ForeignKey]
        public Int32? CaseSensitivityId
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 1000.
        /// </summary>
        [JsonIgnore]
        public const Int32 COMMENTLABEL_MAXLENGTH = 1000;
        public String CommentLabel
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 10.
        /// </summary>
        [JsonIgnore]
        public const Int32 DATAMEMBER_MAXLENGTH = 10;
        public String DataMember
        {
            get;
            set;
        }
        /// <summary>
        /// DecimalPrecision, Minimum, Maximum and MaxStringLength are nullable and hold null when
        /// no value is stored. Nothing here checks that Minimum does not exceed Maximum, so Minimum
        /// 10 and Maximum 5 can both be saved.
        /// </summary>
        public Int32? DecimalPrecision
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 250.
        /// </summary>
        [JsonIgnore]
        public const Int32 EXCEPTIONLOGIC_MAXLENGTH = 250;
        public String ExceptionLogic
        {
            get;
            set;
        }
        /// <summary>
        /// This key is optional. When set, it names the list whose InspectionQuestionChoice rows
        /// carry the same value in their own InspectionQuestionChoiceListId.
        /// </summary>
        [ForeignKey]
        public Int32? InspectionQuestionChoiceListId
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 36.
        /// </summary>
        [JsonIgnore]
        public const Int32 INSPECTIONQUESTIONLINKID_MAXLENGTH = 36;
        /// <summary>
        /// InspectionQuestionLinkId is a string-typed key held alongside the integer Id.
        /// </summary>
        [ForeignKey]
        public String InspectionQuestionLinkId
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionQuestionResult> InspectionQuestionResult
        {
            get;
            set;
        }
        [Required]
        [ForeignKey]
        public Int32? InspectionSectionId
        {
            get;
            set;
        }
        public Int32? ItemHeight
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 1.
        /// </summary>
        [JsonIgnore]
        public const Int32 LABELALIGNMENT_MAXLENGTH = 1;
        /// <summary>
        /// LabelAlignment and LabelLocation each hold a single character according to their
        /// constants. The auto-properties do not reject longer text.
        /// </summary>
        public String LabelAlignment
        {
            get;
            set;
        }
        /// <summary>
        /// LabelHeight, LabelWidth and ItemHeight are nullable integers. This class states no unit
        /// or range for them.
        /// </summary>
        public Int32? LabelHeight
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 1.
        /// </summary>
        [JsonIgnore]
        public const Int32 LABELLOCATION_MAXLENGTH = 1;
        public String LabelLocation
        {
            get;
            set;
        }
        public Int32? LabelWidth
        {
            get;
            set;
        }
        public Double? Maximum
        {
            get;
            set;
        }
        public Int32? MaxStringLength
        {
            get;
            set;
        }
        public Double? Minimum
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
        /// <summary>
        /// Max Length = 1000.
        /// </summary>
        [JsonIgnore]
        public const Int32 QUESTIONLABEL_MAXLENGTH = 1000;
        [Required]
        public String QuestionLabel
        {
            get;
            set;
        }
        [Required]
        [ForeignKey]
        public Int32? QuestionTypeId
        {
            get;
            set;
        }
        /// <summary>
        /// The Boolean? property named Required is distinct from the Required attribute placed on
        /// it. The attribute marks this property as required, and its value is the question's own
        /// flag.
        /// </summary>
        [Required]
        public Boolean? Required
        {
            get;
            set;
        }
        [Required]
        public Int32? SortOrder
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 500.
        /// </summary>
        [JsonIgnore]
        public const Int32 VALIDATIONEXPRESSION_MAXLENGTH = 500;
        /// <summary>
        /// ValidationExpression is stored as text and is neither compiled nor checked in this
        /// class.
        /// </summary>
        public String ValidationExpression
        {
            get;
            set;
        }
        [Ignore]
        public CaseSensitivity CaseSensitivity
        {
            get;
            set;
        }
        [Ignore]
        public InspectionQuestionChoiceList InspectionQuestionChoiceList
        {
            get;
            set;
        }
        [Ignore]
        public InspectionSection InspectionSection
        {
            get;
            set;
        }
        [Ignore]
        public QuestionType QuestionType
        {
            get;
            set;
        }
    }
}
