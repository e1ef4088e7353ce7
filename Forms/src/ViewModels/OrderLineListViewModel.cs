/*
 * Builds the pickable list of order lines that labour can be logged against for the cached order.
 * LoadOrderLines fetches open segments and all lines, then drops Inspection or Task lines when the
 * user lacks the new actual-time edit right (the current line is kept). It drops every fetched
 * line when many actual times per tech line is off, and removes Inventory lines.
 * AddServiceTechLines then supplies a service tech line per segment, after which the list is
 * reordered by segment, de-duplicated and handed to Reset and the text search.
 */
using Autofac;
using Common.Database;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Views;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;

namespace Forms.ViewModels
{
	[Common.Attributes.ViewType(typeof(EntityListPage), typeof(EntityCell))]
	public class OrderLineListViewModel : PickListViewModel<int, ICellViewModel>
	{
		#region Fields

		private int _currentOrderLineId;
		private int _serviceTechId;
		private bool _allowManyAts;
		private List<OrderLine> _lines;

		private List<OrderSegment> _segments;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// The base receives a predicate treating a cell as picked when it is non-null and IsAdded,
		/// and EntityId as each cell's key.
		/// </summary>
		public OrderLineListViewModel(int orderId, int serviceTechId, int currentOrderLineId) : base(
			x => x != null && x.IsAdded,
			x => x.EntityId)
		{
			LocalizationKey = LLR.Instance.MobileLogLaborToKey;
			SearchEnabled = true;
			AddEnabled = false;
			_currentOrderLineId = currentOrderLineId;
			_serviceTechId = serviceTechId;
			_allowManyAts = SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine;
		}

		#endregion Constructors

		#region Properties

		public List<OrderLine> Lines
		{
			get { return _lines; }
			set
			{
				SetProperty(ref _lines, value);
			}
		}

		public List<OrderSegment> Segments
		{
			get { return _segments; }
			set
			{
				SetProperty(ref _segments, value);
			}
		}

		#endregion Properties

		#region Methods

		public override async Task LoadData()
		{
			await LoadOrderLines();
		}

		private async Task LoadOrderLines()
		{
			Segments = await CDB.GetOpenOrderSegments(ViewModelCache.Instance.OrderId, 0);
			var lines = await CDB.GetAllOrderLines(ViewModelCache.Instance.OrderId, null, null);

			if (!PermissionManager.Instance.HasRight<Inspection>(RightAction.Edit, "ACTUAL_TIME", RightState.New | RightState.New))
			{
				lines = lines.Where(x => x.LineType != "Inspection" || x.Id == _currentOrderLineId).ToList();
			}

			if (!PermissionManager.Instance.HasRight<Common.Models.Generated.Task>(RightAction.Edit, "ACTUAL_TIME", RightState.New | RightState.New))
			{
				lines = lines.Where(x => x.LineType != "Task" || x.Id == _currentOrderLineId).ToList();
			}

			// With the setting off, nothing fetched survives, so AddServiceTechLines ends up
			// creating a fresh tech line for every segment.
			if (!_allowManyAts)
			{
				lines = new List<OrderLine>();
			}
			Lines = lines.Where(x => x.LineType != "Inventory").ToList();
			await AddServiceTechLines();

			// Rearrange the lines so they appear in order of the segments.
			var rearrangedLines = new List<OrderLine>(Lines.Where(x => x.LineType == "ServiceTech").OrderBy(x => x.OrderSegment.SegmentNumber));
			var others = new List<OrderLine>(Lines.Where(x => x.LineType != "ServiceTech"));
			// Each non-tech line goes right after its segment's tech line, so two lines A then B
			// of one segment end up as tech, B, A. With no matching tech line, IndexOf gives -1,
			// and ++ turns it into 0, putting the line at the front.
			foreach (var line in others)
			{
				var firstLine = rearrangedLines.FirstOrDefault(x => x.OrderSegmentId == line.OrderSegmentId);
				var firstIndex = rearrangedLines.IndexOf(firstLine);
				rearrangedLines.Insert(++firstIndex, line);
			}

			// Lines sharing the same task, inspection, tech, type, segment and repair item
			// collapse to the first one in the rearranged order.
			var entityCellViewModels = rearrangedLines
				.GroupBy(x => new { x.TaskId, x.InspectionId, x.ServiceTechId, x.LineType, x.OrderSegmentId, x.RepairItemId })
				.Select(x => x.First())
				.Select(GetLineCellViewModel);
			Reset(entityCellViewModels);
			await PerformTextSearch();
		}

		private async Task AddServiceTechLines()
		{
			var insertLines = new List<OrderLine>();

			foreach (var segment in Segments)
			{
				// An existing tech line is reused only when many actual times are allowed;
				// otherwise one is always created.
				OrderLine techLine = _allowManyAts ? Lines.FirstOrDefault(x => x.LineType == "ServiceTech" && x.OrderSegmentId == segment.Id) : null;
				if (techLine == null)
				{
					techLine = await EntityCreator.CreateServiceTechLine(segment.Id, _serviceTechId);
					// A failed creation returns before AddRange, so tech lines already created for
					// earlier segments in this pass are dropped too.
					if (techLine == null)
					{
						return;
					}
					techLine.OrderSegment = segment;
					techLine.ServiceTech = await CDB.GetByIdAsync<ServiceTech>(techLine.ServiceTechId);
					insertLines.Add(techLine);
				}
			}

			Lines.AddRange(insertLines);
		}

		private EntityCellViewModel GetLineCellViewModel(OrderLine orderLine)
		{
			return new OrderLineCellViewModel(orderLine, AppSettings);
		}

		#endregion Methods
	}
}
