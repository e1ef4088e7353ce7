/*
 * Equipment meter kinds. default(EquipmentMeterType) is Standard, because Unknown is 2.
 */
namespace Common.Models
{
	public enum EquipmentMeterType
	{
		Standard,
		Location,
		Unknown,
	}
}
