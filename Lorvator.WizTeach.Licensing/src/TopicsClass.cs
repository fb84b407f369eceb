/*
 * Plain data record for one topic: a numeric ID, a description that starts empty, a separate
 * Quiz_Topic_ID number, and a licensed flag that starts false.
 */
namespace Lorvator.WizTeach.Licensing
{
	public class TopicsClass
	{
		private int topicID;

		public int TopicID
		{
			get { return topicID; }
			set { topicID = value; }
		}

		private string description = "";

		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		
		private int quiz_topic_id;

		public int Quiz_Topic_ID
		{
			get { return quiz_topic_id; }
			set { quiz_topic_id = value; }
		}

		private bool licensed = false;

		public bool Licensed
		{
			get { return licensed; }
			set { licensed = value; }
		}
	}
}
