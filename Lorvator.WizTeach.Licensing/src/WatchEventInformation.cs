/*
 * Result record passed with each USBStatus event: Status carries codes such as "Ejected" or
 * "please_rescan", OtherMessage carries readable text, and all three fields start empty.
 */
namespace Lorvator.WizTeach.Licensing
{
	public class WatchEventInformation
	{
		private string status = "";
		public string Status
		{
			get { return status; }
			set { status = value; }
		}

		private string wizTeachMessage = "";

		public string WizTeachMessage {
			get { return wizTeachMessage; }
			set { wizTeachMessage = value; }
		}
		
		private string otherMessage = "";

		public string OtherMessage
		{
			get { return otherMessage; }
			set { otherMessage = value; }
		}
	}
}
