using System;

namespace Lorvator.ActionPoint.Forms.PopUps
{
	/// <summary>
	/// When the toolbar and its grid turn see-through: never, while the mouse is away, or always.
	/// </summary>
	public enum TransparencyMode
	{
		None = 0,
		Automatic = 1,
		Always = 2
	}
}
