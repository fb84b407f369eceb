using System;

namespace Interact.Design  {
	/// <summary>
	/// Enumerator for Stamp Actions
	/// </summary>
	public enum StampActions {
		/// <summary>
		/// Powers of two so actions can be combined bitwise, though the enum carries no Flags
		/// attribute.
		/// </summary>
		EditedBy = 1,
		DateTime = 2,
		Custom = 4
	}
}
