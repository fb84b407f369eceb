/*
 * Event data pairing a toolbar button with an untyped value.
 */
using System;

namespace Lorvator.ActionPoint.Forms.PopUps
{
	public class LorvatorToolBarEventArgs : EventArgs
	{
		#region member variables and properties

		public LorvatorToolBarButton Button { get; set; }
		/// <summary>
		/// Typed as Object, so handlers must cast it.
		/// </summary>
		public Object Value { get; set; }
		#endregion
	}
}
