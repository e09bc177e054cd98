namespace Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling
{
	/// <summary>
	/// Enumerator for the publish mode
	/// </summary>
	public enum ModeType
	{
		/// <summary>
		/// In Off mode nothing is written to the log file; entries go only to Trace.
		/// </summary>
		Off,
		On
	}

	/// <summary>
	/// The format for the exception log
	/// </summary>
	public enum Format
	{
		Xml,
		Text		
	}
}
