/*
 * Serviceable item model contract: integer size and length plus descriptive text fields.
 */
using Pelravel.Common.Models;

namespace Common.Models
{
	public interface IServiceableItem : ISQLiteModel, IIdentifiableObject
	{
		int Size { get; set; }
		int Length { get; set; }
		string ManufacturerSerialNumber { get; set; }
		string Location { get; set; }
		string Description { get; set; }
		string Notes { get; set; }
	}
}
