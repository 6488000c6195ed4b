/*
 * Adds no fields, so the reply carries only Common_ReturnData content.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class SetHighestArmySeen_ReturnType:Common_ReturnData
	{
	}
}
