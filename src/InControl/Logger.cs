namespace InControl
{
	/// <summary>
	/// A log message.
	/// </summary>
	public struct LogMessage
	{
		/// <summary>
		/// The text of the log message.
		/// </summary>
		public string text;
			
		/// <summary>
		/// The type of the log message.
		/// </summary>
		public LogMessageType type;
	}


	/// <summary>
	/// Specifies the type of a log message.
	/// </summary>
	public enum LogMessageType
	{
		/// <summary>
		/// An informational log message.
		/// </summary>
		Info,
		
		/// <summary>
		/// A warning log message.
		/// </summary>
		Warning,
		
		/// <summary>
		/// An error log message.
		/// </summary>
		Error
	}
}
