/*
 * Meter reading model with nullable meter id and read date plus async default setup.
 */
using Pelravel.Common.Models;
using System;
using System.Threading.Tasks;

namespace Common.Models
{
	public interface IMeterReading : ISQLiteModel, IIdentifiableObject
	{
		int? MeterId { get; set; }
		DateTime? DateMeterRead { get; set; }
		Task SetupDefaultValues(int? orderId);
	}
}
