namespace Interact.Design.Styles {
	public enum StyleApplyType { 
		/// <summary>
		/// Apply style to all slides
		/// </summary>
		Slide, 
		/// <summary>
		/// Apply style to all questions
		/// </summary>
		Question, 

		/// <summary>
		/// Declared after Question, so its implicit value is two.
		/// </summary>
		Activity
	}; 
}
