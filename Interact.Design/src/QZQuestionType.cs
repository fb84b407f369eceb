using System;
using Lorvator.Data;

namespace Interact.Design
{
	/// <summary>
	/// This class associate a QuestionType enumeration value with the given
	/// string name.
	/// </summary>
	public class QZQuestionType
	{
		/// <summary>
		/// The question type field.
		/// </summary>
		private QuestionType m_enumVal;
		/// <summary>
		/// The question name field.
		/// </summary>
		private String m_sName;
		/// <summary>
		/// The default constructor.
		/// </summary>
		public QZQuestionType()
		{
			// An instance made this way shows as an empty string through ToString until Name is
			// set.
			m_enumVal = QuestionType.Information;
			m_sName = String.Empty;
		}
		/// <summary>
		/// This constructor initializes an object with a given value.
		/// </summary>
		/// <param name="val">The question type.</param>
		public QZQuestionType( QuestionType val )
		{
			m_enumVal = val;
			m_sName = String.Empty;
		}
		/// <summary>
		/// This constructor initializes an object with a value and a name.
		/// </summary>
		/// <param name="val">The question type.</param>
		/// <param name="name">The question name.</param>
		public QZQuestionType( QuestionType val, String name )
		{
			m_enumVal = val;
			// The name is stored as given; a null name makes ToString return null.
			m_sName = name;
		}
		/// <summary>
		/// This property provides an access to the value field.
		/// </summary>
		public QuestionType Value
		{
			get
			{
				return m_enumVal;
			}
			set
			{
				m_enumVal = value;
			}
		}
		/// <summary>
		/// This property provides an access to the name field.
		/// </summary>
		public String Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				m_sName = value;
			}
		}
		/// <summary>
		/// This method returns a string object of the current object.
		/// </summary>
		public override String ToString()
		{
			// The display name is returned so that list controls bound to these objects show the
			// name, not the type name.
			return Name;
		}
	}
}
