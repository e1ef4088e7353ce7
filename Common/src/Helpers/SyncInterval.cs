namespace Common.Helpers
{
	/// <summary>
	/// Values are stored as ints in settings, so reordering members changes meaning.
	/// </summary>
	public enum SyncInterval
	{
		Do_not_sync_automatically,	//0   (0 minutes)
		Every_10_minutes,			//1   (10 minutes)
		Every_15_minutes,			//2   (15 minutes)
		Every_30_minutes,			//3   (30 minutes)
		Every_hour,					//4   (60 minutes)
		Every_2_hours,				//5	  (120 minutes)
		Every_8_hours,				//6	  (480 minutes)
		Every_24_hours,				//7	  (1440 minutes)
		/// <summary>
		/// Event-driven rather than timed, so it has no minute count.
		/// </summary>
		On_appointment_completion   //8
	}
}
