/*
 * A category reference made of a Guid and a level, where equality compares only the Guid.
 */
using System;

namespace Interact.Design.Categories
{
	public class Category : IEquatable<Category>
	{
		#region Data Memebers
		private Guid id = Guid.Empty;
		private int level;
		#endregion

		#region Public Properties
		public Guid ID
		{
			get { return id; }
			set { id = value; }
		}
		public int Level
		{
			get { return level; }
			set { level = value; }
		}

		/// <summary>
		/// Two categories with the same ID but different levels count as equal, which lets list
		/// lookups treat them as duplicates.
		/// </summary>
		public bool Equals(Category other)
		{
			return this.id == other.ID;
		}
		#endregion
	}
}
