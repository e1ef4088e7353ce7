/*
 * Holds one review row copied from an InspectionResultReview at construction: question or label
 * text, answer, comment, depth and id. AnswerVisible and CommentVisible are false for null or
 * empty text, and the cell cannot be tapped.
 */
using Common.Attributes;
using Common.Helpers;
using Common.Models;
using Forms.Views;

namespace Forms.ViewModels
{
	[ViewType(typeof(InspectionReviewCell))]
	public class InspectionReviewCellViewModel : EntityCellViewModel
	{
		public string QuestionOrLabel { get; set; }

		public bool AnswerVisible => !string.IsNullOrEmpty(Answer);

		public string Answer { get; set; }

		public bool CommentVisible => !string.IsNullOrEmpty(Comment);

		public string Comment { get; set; }

		int _depth;
		public int Depth
		{
			get { return _depth; }
			set { SetProperty(ref _depth, value); }
		}

		public int Id { get; set; }

		public InspectionReviewCellViewModel(InspectionResultReview irr, IAppSettings appSettings) : base(DependencyManager.GetInfo(z => z.CreateCell()), irr.Id, appSettings)
		{
			QuestionOrLabel = irr.QuestionOrLabel;
			Answer = irr.Answer;
			Comment = irr.Comment;
			Depth = irr.Depth;
			Id = irr.Id;
			CanTap = false;
		}
	}
}
