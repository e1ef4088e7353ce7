/*
 * Shows review items of an inspection result as a list of cells and lets the user complete the
 * inspection from there. The review items and the owning InspectionResultViewModel come in through
 * the constructor. LoadData turns each item into a cell through CellProvider. The complete command
 * pops this page and then asks the owning model to complete the inspection.
 */
using Common.Attributes;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Forms.Providers;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common.Extensions;
using ViewModels.Infos;
using ViewModels;
using System.Threading;
using Forms.Views;
using Xamarin.Forms;
using System.Threading.Tasks;
using Common.Models.Generated;

namespace Forms.ViewModels
{
	[ViewType(typeof(InspectionReviewPage), null, null, 1, false, null, false, false, true, false, false, true, true)]
	public class InspectionResultReviewViewModel : ListViewModel<ICellViewModel>
	{
		/// <summary>
		/// Built on first read and kept in _completeFromReviewCommand, so every later read returns
		/// the same command.
		/// </summary>
		public ICommand CompleteFromReviewCommand => _completeFromReviewCommand ?? (_completeFromReviewCommand = new AsyncRelayCommand(CompleteInspection));

		private List<InspectionResultReview> reviewItems;
		private InspectionResultViewModel _irvm;
		private ICommand _completeFromReviewCommand;

		public InspectionResultReviewViewModel(List<InspectionResultReview> ircvms, InspectionResultViewModel irvm) : base(DependencyManager.GetInfo(factory => factory.CreateCollectionPage<ICellViewModel>()))
        {
			reviewItems = ircvms;
			_irvm = irvm;
			ShowRefreshIndicator = false;
		}

		public override async Task LoadData()
			{
				List<InspectionReviewCellViewModel> cellVms = new List<InspectionReviewCellViewModel>();
				foreach (var rvMod in reviewItems)
				{
					cellVms.Add(CellProvider.Instance.GetInspectionReviewCellViewModel(rvMod));
				}
				// Cells reach Reset in the same order as the review items.
				Reset(cellVms);
			}

		private async Task CompleteInspection(CancellationToken token = default)
			{
				await FormsNavigator.Instance.PopPageAsync(); //Remove this view from the stack before completing
				await _irvm.CompleteInspection();
			}
	}
}
