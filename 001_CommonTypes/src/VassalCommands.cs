namespace CommonTypes
{
	/// <summary>
	/// This class exists to provide quick access to a range of constants used
	/// to define vassal commands
	/// </summary>
	public class VassalCommands
	{
		/// <summary>
		/// Codes start at 1, so zero matches no command.
		/// </summary>
		public const int ACCEPT = 1;
		public const int DECLINE = 2;
		public const int CANCEL = 3;
	}
}
