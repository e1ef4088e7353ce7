/*
 * Holds one failed inspection post attempt as a SQLite row, keyed by an auto-incremented Id and
 * carrying the standard audit fields. It also carries a chain of optional result ids: result,
 * page, section, question and question choice. The class implements IFailedRequestAttempt with
 * EntityType fixed to "Inspection". Its ToString renders the audit fields and the result ids as a
 * two-section text block.
 */
using System;
using System.Text;

using SQLite;

namespace Common.Models
{
    public class InvalidInspectionPostAttempt : ModelEntity, IFailedRequestAttempt
    {
        /// <summary>
        /// Built with nameof, so the value is the class name and changes if the class is renamed.
        /// </summary>
        public const string TABLE_NAME = nameof(InvalidInspectionPostAttempt);

        [PrimaryKey, AutoIncrement]
        public override int Id { get; set; }

        public override DateTime CreatedDateTime { get; set; }

        public override int CreatedUserId { get; set; }

        public override DateTime LastUpdatedDateTime { get; set; }

        public override int LastUpdatedUserId { get; set; }

        public override DateTime? DeletedDateTime { get; set; }

        public override bool IsDeleted { get; set; }

        #region Not Used for Logging

        // Anonymous Inspection Post to Server Properties
        
        public string Headers { get; }

        /// <summary>
        /// Like Headers above, these request properties are get-only with no initializer, and
        /// nothing in this class assigns them; ToString leaves them out.
        /// </summary>
        public string RENTADEXResponseJSON { get; }

        public string ResponseStatusCode { get; }

        public string RequestMethod { get; }

        public string RequestURI { get; }

        #endregion

        #region Inspection Properties

        /// <summary>
        /// Always returns the literal "Inspection" whatever the row holds; it has no backing field.
        /// </summary>
        public string EntityType => "Inspection";

        public int? EntityId { get; }

        public int? ResultId { get; set; }
        public int? PageResultId { get; set; }
        public int? SectionResultId { get; set; }
        public int? QuestionResultId { get; set; }
        public int? QuestionChoiceResultId { get; set; }

        public int? OrderId { get; }

        #endregion

        #region ToString

        /// <summary>
        /// Nulls print as defaults: a missing ResultId shows as 0 and a missing DeletedDateTime as
        /// DateTime.MinValue, so the output can't tell null from zero. EntityId, OrderId and the
        /// request properties are not printed.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.AppendLine("##### Standard Properties #####");
            builder.AppendLine($"{nameof(Id)}  ==  {Id}");
            builder.AppendLine($"{nameof(CreatedDateTime)}  ==  {CreatedDateTime}");
            builder.AppendLine($"{nameof(CreatedUserId)}  ==  {CreatedUserId}");
            builder.AppendLine($"{nameof(LastUpdatedDateTime)}  ==  {LastUpdatedDateTime}");
            builder.AppendLine($"{nameof(LastUpdatedUserId)}  ==  {LastUpdatedUserId}");
            builder.AppendLine($"{nameof(DeletedDateTime)}  ==  {DeletedDateTime.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(IsDeleted)}  ==  {IsDeleted}");
            builder.AppendLine();

            builder.AppendLine("##### Inspection Data Properties #####");
            builder.AppendLine($"{nameof(ResultId)}  ==  {ResultId.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(PageResultId)}  ==  {PageResultId.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(SectionResultId)}  ==  {SectionResultId.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(QuestionResultId)}  ==  {QuestionResultId.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(QuestionChoiceResultId)}  ==  {QuestionChoiceResultId.GetValueOrDefault()}");
            builder.AppendLine();

            return builder.ToString();
        }

        #endregion
    }
}
