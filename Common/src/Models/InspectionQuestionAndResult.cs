/*
 * Flat row that pairs an inspection question result with its question label and its page, section
 * and question sort orders, with most ids nullable.
 */
namespace Common.Models
{
    public class InspectionQuestionAndResult
    {
        public int InspectionQuestionResultId { get; set; }
        public int? AttachmentId { get; set; }
        public int? InspectionQuestionId { get; set; }
        public int? InspectionResultId { get; set; }
        public int? InspectionSectionResultId { get; set; }
        public string Value { get; set; }
        public int? InspectionSectionId { get; set; }
        public int? InspectionPageId { get; set; }
        public string QuestionLabel { get; set; }
        /// <summary>
        /// All three sort orders are nullable, so any ordering by them has to decide where null
        /// values fall.
        /// </summary>
        public int? PageSortOrder { get; set; }
        public int? SectionSortOrder { get; set; }
        public int? QuestionSortOrder { get; set; }
    }
}
