/*
 * Serializable reply that carries only the caller's updated faction data.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ChangeFactionMotto_ReturnType:Common_ReturnData
	{
		public FactionData yourFaction;
	}
}
