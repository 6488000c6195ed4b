using System;
using System.Collections;
using System.Collections.Generic;

namespace CommonTypes
{
	/// <summary>
	/// Compares contest entries by score.
	/// </summary>
	public class ContestScoreComparer : IComparer<ContestServerEntry>  
	{
	
		// Define the default comparison for the contest entry object
		//This sorts in descending order!
		public int Compare( ContestServerEntry x, ContestServerEntry y) 
		{
		    // A null entry sorts before any real entry and two nulls compare equal, so sorting a
		    // list holding nulls does not throw.
		    if(x == null)
			{
				if(y == null)
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				if(y == null)
				{
					return 1;
				}				
			}
			
			// Equal scores fall back to ascending UserID so the order is deterministic, e.g. two
			// players on 500 with ids 7 and 3 sort as 3 then 7.
			if( x.Score == y.Score )
			{//sort descending order, and then by accountID if scores are the same - so there is a definate deterministic order
				return x.UserID.CompareTo(y.UserID);
			}
			else
			{//sort my score in descending order
				// Arguments are swapped to give descending order: a score of 900 sorts before 400.
				return y.Score.CompareTo(x.Score);
			}
		}		
	
	}
}
