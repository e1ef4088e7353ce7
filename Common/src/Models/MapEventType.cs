/*
 * Map event kinds numbered from 1, so 0 matches no named member.
 */
namespace Common.Models
{
	public enum MapEventType
	{
		isAppointmentStatusChange = 1,

		isCompletedInspection = 2,
		isCompletedInspectionSignature = 3,
		isCompletedOrderSummarySignature = 4,
		isStartedPunchClock = 5,
		isStoppedPunchClock = 6,
		isPrePayment = 7,
		isPostPayment = 8
	}
}
