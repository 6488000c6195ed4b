/*
 * Adds no fields, so only Common_ReturnData's content comes back.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class UploadAvatar_ReturnType:Common_ReturnData
	{
	}
}
