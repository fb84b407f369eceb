/*
 * Holds one static flag, shared by every caller and set without any locking.
 */
using System;

namespace Lorvator.Flash.ExternalInterface
{
	public static class FlashStatic
	{
		private static Boolean isFlashGraphVisible;

		public static Boolean IsFlashGraphVisible
		{
			get { return isFlashGraphVisible; }
			set { isFlashGraphVisible = value; }
		}
	}
}
