/*
 * Lists equipment ids to move from an optional source site to an optional target site.
 */
namespace Common.Models
{
	public class EquipmentTransfer
	{
		public int? SourceSiteId { get; set; }
		public int? TargetSiteId { get; set; }
		public int[] EquipmentIds { get; set; }
	}
}
