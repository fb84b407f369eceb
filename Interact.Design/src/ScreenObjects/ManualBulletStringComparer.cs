/*
 * Orders bullet label strings by the number ScreenObjectText.GetBulletNumber reads from each under
 * the bullet type given at construction, comparing those numbers as integers.
 */
using System;
using System.Collections.Generic;

namespace Interact.Design.ScreenObjects
{
	internal class ManualBulletStringComparer : IComparer<string>
	{
		private BulletType bulletType;

		public ManualBulletStringComparer(BulletType bulletType)
		{
			this.bulletType = bulletType;
		}

		public int Compare(string x, string y)
		{
			int xNumber = ScreenObjectText.GetBulletNumber(x, bulletType);
			int yNumber = ScreenObjectText.GetBulletNumber(y, bulletType);
			return xNumber.CompareTo(yNumber);
		}
	}
}
