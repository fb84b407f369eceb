using System;
using System.Collections;
using Lorvator.Utility;
using Lorvator.Data;
using System.Windows.Forms;

namespace Interact.Design
{
	/// <summary>
	/// This class povides a specialized Collection Array List for the
	/// question type class (only objects of type QZQuestionType are
	/// allowed to be stored in it.
	/// </summary>
	public class QuestionTypeCollection : ArrayList
	{
		/// <summary>
		/// The default constructor.
		/// </summary>
		public QuestionTypeCollection()
		{
		}
		/// <summary>
		/// This factory method creates a new question type list with all possible
		/// question types in the same order as they are enumerated in the 
		/// QuestionType enumeration in the Lorvator.Data namespace.
		/// </summary>
		/// <returns>The collection of question types.</returns>
		public static QuestionTypeCollection QuestionTypeCollectionWithNaturalOrder()
		{
			// Each entry is copied so that callers renaming or retyping items in the returned list
			// never change the shared static table.
			QuestionTypeCollection ret = new QuestionTypeCollection();
			// The returned list has the same count and order as NaturalQuestionTypeEntries, so an
			// index into one matches the other.
			for ( int iIdx = 0; iIdx < NaturalQuestionTypeEntries.GetLength(0); iIdx++ )
			{
				QZQuestionType origEntry = NaturalQuestionTypeEntries[iIdx];
				QZQuestionType newEntry = new QZQuestionType( origEntry.Value, origEntry.Name );
				ret.Add( newEntry );
			}
			return ret;
		}
		/// <summary>
		/// This method retrive the index of an item in the array with a given value.
		/// </summary>
		/// <param name="val">The value of the item.</param>
		/// <returns>The index of the item in the array.</returns>
		public int FindItemWithValue( QuestionType val )
		{
			// Returns the first match when two items share a value, and -1 on an empty list or no
			// match.
			for ( int iIdx = 0; iIdx < Count; iIdx++ )
			{
				// ArrayList accepts any object, so an item of another type throws
				// InvalidCastException here, and a null item throws on the Value access below.
				QZQuestionType currItem = (QZQuestionType) this[iIdx];
				if ( currItem.Value == val )
				{
					return iIdx;
				}
			}
			return -1;
		}
		/// <summary>
		/// This method finds the item with the given value in the list.
		/// </summary>
		/// <param name="val">The value of the item to find.</param>
		/// <returns>The item with the given value or NULL if no item with such a
		/// value was found in the list.</returns>
		public QZQuestionType ItemWithValue( QuestionType val )
		{
			// Walks the same order as FindItemWithValue, so for duplicate values both find the
			// same item.
			for ( int iIdx = 0; iIdx < Count; iIdx++ )
			{
				QZQuestionType currItem = (QZQuestionType) this[iIdx];
				if ( currItem.Value == val )
				{
					return currItem;
				}
			}
			// Callers must handle null when the value is absent, for example after entries were
			// removed.
			return null;
		}
		/// <summary>
		/// This method finds an item in the given table with a given name.
		/// </summary>
		/// <param name="name">The name of the object to find.</param>
		/// <returns>The item with the given name or NULL if an item with 
		/// such a name was not found in the list.</returns>
		public QZQuestionType ItemWithName( string name )
		{
			for ( int iIdx = 0; iIdx < Count; iIdx++ )
			{
				QZQuestionType currItem = (QZQuestionType) this[iIdx];
				// The comparison ignores case and uses the current culture, so "yes/no" finds the
				// "Yes/No" entry; the first match wins.
				if ( String.Compare( currItem.Name, name, true ) == 0 )
				{
					return currItem;
				}
			}
			return null;
		}
		/// <summary>
		/// This method removes the entry at the given index from the list.
		/// </summary>
		/// <param name="index">An index of the entry to remove.</param>
		public void Remove( int index )
		{
			// user must provide a valid index here!
			if ( index > Count - 1 || index < 0 )
			{
				// A bad index is reported to the user and ignored instead of throwing, so callers
				// get no signal that nothing was removed. With Count 0 every index is rejected.
				MessageBox.Show("Index not valid!");
				return;
			}
			// ok, continue with removal the entry
			RemoveAt( index );
		}
		/// <summary>
		/// This method detects if the given question type identifies a multiple choice
		/// question type.
		/// </summary>
		/// <param name="qt">The type of the question to check.</param>
		public static bool IsMultipleChoice( QuestionType qt )
		{
			// Only the five choice kinds count; TrueOrFalse and YesNo are not part of this family.
			return ( qt == QuestionType.MultipleChoice2Answer || qt == QuestionType.MultipleChoice3Answer || qt == QuestionType.MultipleChoice4Answer || qt == QuestionType.MultipleChoice5Answer || qt == QuestionType.MultipleChoice6Answer );
		}
		/// <summary>
		/// The method detects whatever the given question type is a simple
		/// sequence one.
		/// </summary>
		/// <param name="qt">The type of the question to check.</param>
		public static bool IsSimpleSequence( QuestionType qt )
		{
			return ( qt == QuestionType.SimpleSequence2 || qt == QuestionType.SimpleSequence3 || qt == QuestionType.SimpleSequence4 || qt == QuestionType.SimpleSequence5 || qt == QuestionType.SimpleSequence6 || qt == QuestionType.SimpleSequence7 || qt == QuestionType.SimpleSequence8 || qt == QuestionType.SimpleSequence9 );
		}
		/// <summary>
		/// The method detects whatever the given question type is a multiple mark one.
		/// </summary>
		/// <param name="qt">The type of the question to check.</param>
		public static bool IsMultipleMark( QuestionType qt )
		{
			return ( qt == QuestionType.MultipleMark2 || qt == QuestionType.MultipleMark3 || qt == QuestionType.MultipleMark4 || qt == QuestionType.MultipleMark5 || qt == QuestionType.MultipleMark6 );
		}
		/// <summary>
		/// The method detects whatever the given question type is a rating scale one.
		/// </summary>
		/// <param name="qt">The type of the question to check.</param>
		public static bool IsRatingScale( QuestionType qt )
		{
			// The order of the checks does not matter; any of the six rating kinds returns true.
			return ( qt == QuestionType.RatingScale1to10 || qt == QuestionType.RatingScale1to100 || qt == QuestionType.RatingScale1to5 || qt == QuestionType.RatingScale1to7 || qt == QuestionType.RatingScaleMin3toPlus3 || qt == QuestionType.RatingScaleMin5toPlus5 );
		}
		/// <summary>
		/// Returns the maximum option for a multiple choice of multiple mark questions.
		/// </summary>
		/// <param name="qt">The type of the question to check.</param>
		/// <returns>A character representing the maximum option.</returns>
		public static char MaxMCMM( QuestionType qt )
		{
			// The last answer letter equals 'A' plus the option count minus one, so 4 options give
			// 'D' and 6 give 'F'.
			char ret = 'F';
			switch( qt )
			{
				case QuestionType.MultipleChoice2Answer:
				case QuestionType.MultipleMark2:
					ret = 'B';
					break;
				case QuestionType.MultipleChoice3Answer:
				case QuestionType.MultipleMark3:
					ret = 'C';
					break;
				case QuestionType.MultipleChoice4Answer:
				case QuestionType.MultipleMark4:
					ret = 'D';
					break;
				case QuestionType.MultipleChoice5Answer:
				case QuestionType.MultipleMark5:
					ret = 'E';
					break;
				case QuestionType.MultipleChoice6Answer:
				case QuestionType.MultipleMark6:
					ret = 'F';
					break;
				// Any kind outside the choice and mark families, such as TrueOrFalse or a rating
				// scale, also gets 'F', so the result alone does not show that the kind is a
				// choice or mark question.
				default:
					ret = 'F';
					break;
			}
			return ret;
		}
		/// <summary>
		/// The local constant with all possible question types in their
		/// natural order.
		/// </summary>
		public static QZQuestionType[] NaturalQuestionTypeEntries = new QZQuestionType[] 
		{
			new QZQuestionType( QuestionType.Information, "None" ),
			new QZQuestionType( QuestionType.TrueOrFalse, "True/False" ),
			new QZQuestionType( QuestionType.YesNo, "Yes/No" ),
			new QZQuestionType( QuestionType.MultipleChoice2Answer, "Multiple Choice 2 Answer" ),
			new QZQuestionType( QuestionType.MultipleChoice3Answer, "Multiple Choice 3 Answer" ),
			new QZQuestionType( QuestionType.MultipleChoice4Answer, "Multiple Choice 4 Answer" ),
			new QZQuestionType( QuestionType.MultipleChoice5Answer, "Multiple Choice 5 Answer" ),
			new QZQuestionType( QuestionType.MultipleChoice6Answer, "Multiple Choice 6 Answer" ),
			new QZQuestionType( QuestionType.MultipleMark2, "Multiple Mark 2 Options" ),
			new QZQuestionType( QuestionType.MultipleMark3, "Multiple Mark 3 Options" ),
			new QZQuestionType( QuestionType.MultipleMark4, "Multiple Mark 4 Options" ),
			new QZQuestionType( QuestionType.MultipleMark5, "Multiple Mark 5 Options" ),
			new QZQuestionType( QuestionType.MultipleMark6, "Multiple Mark 6 Options" ),
			new QZQuestionType( QuestionType.ShortAnswerNumeric, "Numeric" ),
			new QZQuestionType( QuestionType.SimpleSequence2, "Sequence 2 Items" ),
			new QZQuestionType( QuestionType.SimpleSequence3, "Sequence 3 Items" ),
			new QZQuestionType( QuestionType.SimpleSequence4, "Sequence 4 Items" ),
			new QZQuestionType( QuestionType.SimpleSequence5, "Sequence 5 Items" ),
			new QZQuestionType( QuestionType.SimpleSequence6, "Sequence 6 Items" ),
			new QZQuestionType( QuestionType.SimpleSequence7, "Sequence 7 Items" ),
			new QZQuestionType( QuestionType.SimpleSequence8, "Sequence 8 Items" ),
			new QZQuestionType( QuestionType.SimpleSequence9, "Sequence 9 Items" ),
			new QZQuestionType( QuestionType.ShortAnswerSpecific, "Short Text Response" ),
			new QZQuestionType( QuestionType.LongAnswer, "Text Response" ),
			new QZQuestionType( QuestionType.TextEdit, "Text Edit" ),
			new QZQuestionType( QuestionType.Equation, "Equation" ),
			new QZQuestionType( QuestionType.RatingScaleMin5toPlus5, "Rating Scale -5 To 5" ),
			new QZQuestionType( QuestionType.RatingScaleMin3toPlus3, "Rating Scale -3 To 3" ),
			new QZQuestionType( QuestionType.RatingScale1to5, "Rating Scale 1 To 5" ),
			new QZQuestionType( QuestionType.RatingScale1to7, "Rating Scale 1 To 7" ),
			new QZQuestionType( QuestionType.RatingScale1to10, "Rating Scale 1 To 10" )
		};
	}
}
