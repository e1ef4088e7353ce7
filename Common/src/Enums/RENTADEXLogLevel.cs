namespace Common.Enums
{
	/// <summary>
	/// The verbosity a log message needs: the view-model logger writes it only when its Verbosity
	/// is at least this level, so errors show before warnings.
	/// </summary>
	public enum RENTADEXLogLevel
	{
		None,
		Error,
		Warning
	}
}
