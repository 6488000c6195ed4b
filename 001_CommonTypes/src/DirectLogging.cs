namespace CommonTypes
{
	/// <summary>
	/// This class allows messaging threads to log directly using a delegate
	/// </summary>
	public class DirectLogging
	{
		public delegate void LogText_Delegate(string text);
		
		public LogText_Delegate logDelegate;

		/// <summary>
		/// Replaces any earlier delegate; passing null stops logging.
		/// </summary>
		public void setDelegate(LogText_Delegate del)
		{
			logDelegate = del;
		}

		/// <summary>
		/// Text is dropped while no delegate is set.
		/// </summary>
		public void logText(string text)
		{
			if( logDelegate != null )
			{
				logDelegate(text);
			}
		}
	}
}
