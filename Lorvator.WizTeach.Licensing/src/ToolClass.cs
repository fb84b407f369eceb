/*
 * Plain data record for one tool: a numeric ID, a description that starts empty, and a licensed
 * flag that starts false.
 */
namespace Lorvator.WizTeach.Licensing
{
	public class ToolClass
	{
		private int toolID;

		public int ToolID
		{
			get { return toolID; }
			set { toolID = value; }
		}

		private string description = "";

		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		private bool licensed = false;

		public bool Licensed
		{
			get { return licensed; }
			set { licensed = value; }
		}
	}
}
