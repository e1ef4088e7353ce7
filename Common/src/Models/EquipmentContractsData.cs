/*
 * Coverage row for one contract: id, status code and text, whether parts and labor are covered,
 * and start and expiration dates, with the flags and dates nullable.
 */
using System;

namespace Common.Models
{
	public class EquipmentContractsData
	{
		public int ContractId { get; set; }
		public string ContractStatusCodeNumber { get; set; }
		public string ContractStatus { get; set; }
		public bool? PartsCovered { get; set; }
		public bool? LaborCovered { get; set; }
		public DateTime? CoverageStartDateTime { get; set; }
		public DateTime? ExpirationDate { get; set; }
	}
}
