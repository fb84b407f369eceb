namespace Lorvator.Data.Answers
{
	/// <summary>
	/// Sets when typed text is matched against the answer.
	/// </summary>
	public enum TextAnswerAction
	{	
		None			= 0,	// Do not do anything
		EveryChange		= 1,	// Match answer every time the user types a character
		EveryWord		= 2,	// Match answer every time the user types a word
		EverySentence	= 3,	// Match answer every time the user types a sentence
		AllCorrect		= 4		// One best answer	
	}
}
