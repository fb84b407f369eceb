namespace Lorvator.Standards
{
	/// <summary>
	/// Handler for category events.
	/// </summary>
	public delegate void CategoryEventHandler(object sender, CategoryEventArgs e);

	/// <summary>
	/// <para>CategoryEventType identifies the type of event.</para>
	/// <list type="table">
	/// <item><term>Load</term><description>Indicates the method was invoked 
	/// by XmlStandards when a category has been loaded.</description></item>
	/// <item><term>Assign</term><description>Indicates the method was 
	/// invoked because a category has been selected.</description></item>
	/// </list>
	/// </summary>
	public enum CategoryEventType
	{
		/// <summary>
		/// Raised by XmlStandards after a category file has been loaded.
		/// </summary>
		Load,
		/// <summary>
		/// Raised when the user selects a category.
		/// </summary>
		Assign
	}

	// Handler for ProgressBar events such as min/max, setting progress text, and step.
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

	/// <summary>
	/// Commands sent to a progress bar. EVENT_MINMAX sets the range that EVENT_STEP then advances
	/// through, and EVENT_COMPLETE ends the display.
	/// </summary>
	public enum ProgressEventType 
	{
		/// <summary>event used to set the minimum and maximum values of the progress bar.</summary>
		EVENT_MINMAX,
		/// <summary>event used to increament the progress bar one step.</summary>
		EVENT_STEP,
		/// <summary>event used to show plain text in the progress bar. 
		///			Useful for letting users know a step is occuring or about to occur.</summary>
		EVENT_TEXT,
		/// <summary>event used to set heading text on the progress bar.</summary>
		EVENT_HEADING,
		/// <summary>event used to tell the progress bar to finish.</summary>
		EVENT_COMPLETE,
	}

	/// <summary>
	/// <para>StandardAssignMode identifies the different assignment operational modes.</para>
	/// <list type="table">
	/// <item><term>AssignToActivity</term>
	/// <description>Indicates the method was invoked when the user selects to assign standards to 
	/// the Activity on SLIDE 1.</description>
	/// </item>
	/// <item><term>AssignToSlides</term>
	/// <description>Indicates the method was invoked because the user chose to assign standards to 
	///  the currently selected slides in a file.</description>
	///  </item>
	///  </list>
	/// </summary>
	public enum StandardAssignMode 
	{
		/// <summary>
		/// Standards are assigned to the activity held on the first slide.
		/// </summary>
		AssignToActivity,
		/// <summary>
		/// Standards are assigned to the slides currently selected in the file.
		/// </summary>
		AssignToSlides
	}

	// Handler for StandardsPanel events
	public delegate void StandardEventHandler(object sender, StandardEventArgs e);
	/// <summary>
	/// Actions raised by the standards panel. PrevSlide and NextSlide move the slide being
	/// assigned, and AssignStandards applies the current selection.
	/// </summary>
	public enum StandardEventType
	{
		LoadStandards,
		NewSlide,
		PrevSlide,
		NextSlide,
		AssignStandards
	}
}
