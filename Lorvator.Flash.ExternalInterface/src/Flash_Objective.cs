/*
 * Plain data holder for an objective's ID, name and question count; ID and Name start as null, the
 * count as 0, and no setter validates.
 */
using System.Windows.Forms;

namespace Lorvator.Flash.ExternalInterface
{
	/// <summary>
	/// Summary description for Flash_Objective.
	/// </summary>
	public class Flash_Objective
	{
		private string id;
		private string name;
		private int numberofquestions = 0;

		public string ID
		{
			get { return id; }
			set { id =value; }
		}
		public string Name
		{
			get { return name; }
			set { name =value; }
		}

		public int NumberOfQuestions
		{
			get { return numberofquestions; }
			set { numberofquestions = value; }
		}
	}
}
