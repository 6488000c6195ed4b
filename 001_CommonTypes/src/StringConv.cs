/*
 * Parses text to an int, returning 0 for empty, non-numeric or out-of-range text.
 */
using System;

namespace CommonTypes
{
	public class StringConv
	{
		public static int getInt32FromString(string text)
		{
			if( text.Length == 0 )
			{
				return 0;
			}

			try
			{
				return Convert.ToInt32(text);
			}
			catch(Exception )
			{
			}
			return 0;
		}
	}
}
