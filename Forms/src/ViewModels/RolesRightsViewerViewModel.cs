/*
 * Shows the current permission configuration as a grouped list. LoadData flattens every right
 * definition into an entity cell, and PerformGrouping splits the cells into one section per
 * GroupID before resetting the list. A text search then runs again over the new sections after a
 * 100 ms pause. GetViewModel fills each cell's lines from the definition's fields.
 */
using System;
using Autofac;
using Common.Factory;
using System.Threading.Tasks;
using ViewModels.Infos;
using Xamarin.Forms;
using System.Linq;
using Common.Attributes;
using Forms.Providers;
using Common.Helpers;
using ViewModels;
using Forms.Views;
using System.Collections.Generic;
using Pelravel.CustomForms;

namespace Forms.ViewModels
{
	[ViewType(typeof(EntityListPage))]
	public class RolesRightsViewerViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
	{
		public RolesRightsViewerViewModel() : base(DependencyManager
			.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()))
		{
			SetTitle("Roles and Rights Viewer");
			DisplayOrderHeader = false;
		}

		protected override async Task PerformGrouping(IEnumerable<ICellViewModel> cells)
		{
			// Starts from the sections CreateSectionCollection returns and appends one section per
			// group. ToLookup keeps keys in first-seen order, so cells with GroupID A, B, A give
			// section A with two cells, then section B.
			var sectionList = CreateSectionCollection().ToList();

			foreach (var cellGroup in cells.ToLookup(x => x.GroupID))
			{
				sectionList.Add(CreateSection(cellGroup.Key, cellGroup));
			}

			await ResetAsync(sectionList);
		}

		public override async Task LoadData()
		{
			await PerformGrouping(PermissionManager.Instance.GetCurrentConfiguration()
				.SelectMany(x => x.ToList())
				.Select(GetViewModel));

			await Task.Delay(100);

			await PerformTextSearch();
		}

		private ICellViewModel GetViewModel(RightDefinition def)
		{
			return CellProvider.Instance.GetEntityCellViewModel(0,
				"Name: " + def.DisplayName,
				"Raw Value: " + def.RawRight,
				ImagesHelper.Instance.Arrow,
				ecvm =>
				{
					// The entity type becomes the grouping key, so PerformGrouping sections rights
					// by entity type.
					ecvm.GroupID = def.EntityType;
					ecvm.LineThree = $"Action: {def.Action}";

					// LineFour takes the state only when it is not Any. The page target then uses
					// LineFour if that is still blank, otherwise LineFive.
					if (def.State != RightState.Any)
					{
						ecvm.LineFour = $"State Target: {def.State}";
					}

					if (!string.IsNullOrWhiteSpace(def.Target))
					{
						var target = "Page Target: " + def.Target;

						if (string.IsNullOrWhiteSpace(ecvm.LineFour))
						{
							ecvm.LineFour = target;
						}
						else
						{
							ecvm.LineFive = target;
						}
					}
				});
		}
	}
}
