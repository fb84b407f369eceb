namespace Lorvator.Remotes
{
    using System.Runtime.InteropServices;
    using System.Text;
    using System;

    using UsbLibrary;
    using Lorvator.Shared;
    using Lorvator.Remotes.Base;




    
	/// <summary>
    /// A class representing the status of a Lorvator RF Host.  This value contains all of the current information
    /// of a Host such as firmware version and whether or not it is plugged in.
	/// </summary>
    [ClassInterface(ClassInterfaceType.None)]  
	public class BaseStatus : IBaseStatus
    {
        /// <summary>
        /// Plain holder for host status values; nothing here checks or limits them.
        /// </summary>
        private int remotes;
        private Status status;
        private string version;
        private byte channel;
        private byte cca;
        private byte otherHost;

        /// <summary>The total number of remotes that this Host has logged in </summary>
        public int Remotes { get { return remotes; } set { remotes = value; } }
        /// <summary> the status of the Host </summary>
        public Status Status { get { return status; } set { status = value; } }
        /// <summary> the version of firmware running on the Host </summary>
        public string Version { get { return version; } set { version = value; } }
        public byte LastReset { get; set; }
        /// <summary> the active channel </summary>
        public byte Channel { get { return this.channel; } set { this.channel = value; } }
        /// <summary> the listen level </summary>
        public byte CCA { get { return this.cca; } set { this.cca = value; } }
        /// <summary> if there is another host active on the same channel </summary>
        public byte OtherHost { get { return this.otherHost; } set { this.otherHost = value; } }
    }

	/// <summary>
	/// A struct that holds event data about a RemoteEvent
	/// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class RemoteEventArgs : EventArgs, IRemoteEventArgs
    {
        /// <summary>
        /// The runtime type of this object depends on Type; see the table in the Value
        /// documentation.
        /// </summary>
        private Object objValue;
        private int remoteSerial = 0;
        private short remote = 0;
        private RemoteEventType type = 0;

        /// <summary> The current serial of the radio on the opposite side of the event </summary>
		/// <value>An int representing the serial number of the radio</value>
        public int RemoteSerial { get { return this.remoteSerial; } set { remoteSerial = value; } }
        
        /// <summary> The serial ID from the remote </summary>
        /// <value>A short representing the remote ID</value>
        public short Remote { get { return this.remote; } set { remote = value; } }

        /// <summary> the returned data, if any that comes from the event </summary>
        /// <value>An object representing the type of data that should be associated with this event type. Possible values:
        /// <list type="table">
		/// <item>
        /// <term>STATUS</term>
        /// <description>BaseStatus</description>                                            
        /// </item>
        /// <item>
        /// <term>TEST</term>
        /// <description>(ErrorCode)</description>                                                    
        /// </item>
        /// <item>
        /// <term>KEYPAD</term>
        /// <description>KeyPress</description>                                                    
        /// </item>
        /// <item>
        /// <term>SERIAL</term>
        /// <description>null</description>                                                    
        /// </item>
        /// <item>
        /// <term>MICBUTTON</term>
        /// <description>MicStatus</description>                                                    
        /// </item>
        /// <item>
        /// <term>MICINFO</term>
        /// <description>MicInfo</description>                                                    
        /// </item>
        /// <item>
        /// <term>ADVANCERATIO</term>
        /// <description>AdvanceRatio</description>                                                    
        /// </item>
        /// <item>
        /// <term>PROGRESS</term>
        /// <description>(bucket)</description>                                                    
        /// </item>
        /// <item>
        /// <term>REMOTEVERSION</term>
        /// <description>RemoteVersion</description>                                                    
        /// </item>
        /// <item>
        /// <term>REFRESH</term>
        /// <description>(questionNumber)</description>                                                    
        /// </item>
        /// <item>
        /// <term>LOGIN</term>
        /// <description>RemoteLogin</description>                                                    
        /// </item>
        /// <item>
        /// <term>RESPONSECOUNT</term>
        /// <description>(ResponseCount)</description>                                                    
        /// </item>
        /// <item>
        /// <term>ANSWER</term>
        /// <description>RemoteAnswer</description>                                                    
        /// </item>
        /// <item>
        /// <term>TESTQUESTIONCOUNT</term>
        /// <description>TestModeQuestionResponse</description>                                                    
        /// </item>
        /// <item>
        /// <term>TESTANSWER</term>
        /// <description>TestModeAnswerResponse</description>                                                    
        /// </item>
        /// <item>
        /// <term>INSTRUCTORCOMMAND</term>
        /// <description>InstructorCommand</description>                                                    
        /// </item>
        /// <item>
        /// <term>VIRTUALKEYPRESS</term>
        /// <description>VirtualKeyPress</description>                                                    
        /// </item>
        /// </list>
        /// </value>
		public Object Value { get { return objValue; } set { objValue = value; } }

		/// <summary> the event types the occur in association with a RemoteEvents handler </summary>
		/// <value>A RemoteEventType enum representing the type of remote event</value>
        public RemoteEventType Type { get { return this.type; } set { type = value; } }
    }

    /// <summary>
    /// Event data for test events; the type held in Value depends on Type.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class TestEventArgs : EventArgs, ITestEventArgs
    {
        private Object objValue;
        private short activityID;
        private int testNumber;
        private TestEventType type;

		/// <summary> the ActiveID from Qwiz </summary>
        /// <value>
        /// The ActivityID is defined as the current Qwiz session ID.  THe ActivityID  
        /// is incremented for each Session of each Qwiz.
        /// </value>
        public short ActivityID { get { return this.activityID; } set{ activityID = value;}}
        
        /// <summary> the question</summary>
        /// <value>
        /// The question that the event refers to
        /// </value>
        public int TestNumber { get { return testNumber; } set { testNumber = value; } }
        
        /// <summary> the returned data, if any that comes from the event </summary>       
        /// <value>An object representing the type of data that should be associated with this event type. Possible values:
        /// <list type="table">
		/// <item>
        /// <term>TEST</term>
        /// <description>TestMode</description>                                                    
        /// </item>
        /// <item>
		/// <term>ANSWER</term>
        /// <description>(long)</description>                                                    
        /// </item>
        /// <item>
        /// <term>LAST_ERROR</term>
        /// <description>(string)</description>
        /// </item>
        /// </list>
        /// </value>
        public Object Value { get {return this.objValue; }  set { objValue = value; }
        }

		/// <summary> the event type</summary>
        /// <value>A TestEventType enum representing the type of test event</value>
        public TestEventType Type { get { return this.type; } set { type = value; } }
    }

    /// <summary>
    /// This structure is used to notify the OnRemoteLogin events.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class RemoteLogin : IRemoteLogin
    {
        /// <summary>
        /// TypeValue and ExpirationDate share this field, so setting one changes the other.
        /// </summary>
        private LoginType loginType;
        private int typeValue;

        /// <summary> Identifies which student is using the remote, uniqueness is maintained by the students</summary>
		public string UserID { get; set; }
        /// <summary> A flag that identifies what type of LoginType method was used</summary>
        /// <value>
        /// An int specifying the LoginType that was used. Possible values are:
		/// <list type="bullet">
		/// <item>NOLOGIN</item>
		/// <item>USERID</item>
		/// <item>STUDENTID</item>
		/// <item>EXPIRATIONDATE</item>
        /// </list>
        /// </value>
		public LoginType LoginType { get { return loginType; } set { loginType = value; } }
        /// <summary> The value of the login type</summary>
        /// <value>int if LoginType was StudentID, 
        /// <para><c>
        ///     DateTime expDate = new DateTime(1970, 1, 1);
        ///     expDate = expDate.AddSeconds(1337210210);
        ///     this.ExpirationDate.Text = expDate.ToString("MM/dd/yyyy HH:mm:ss");
        /// </c>
        /// </para>
        /// If LoginType was ExpirationDate. Will never be over 24 characters long (in practice it should be less than 12). 
        /// </value>
		public int TypeValue { get { return typeValue; } set { typeValue = value; } }

        /// <summary>
        /// For backwards compatibility
        /// </summary>
        public int ExpirationDate { get { return this.typeValue; } set { this.typeValue = value; } }
    }

    /// <summary>
    /// This structure is used to notify the OnReponse event.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class RemoteAnswer : IRemoteAnswer
    {
        /// <summary>
        /// Plain holder for one answer; Response keeps the raw bytes and Answer the processed text.
        /// </summary>
        private int timeStamp;
        private int question;
        private QuestionType type;
        private byte[] response;
        private String answer;

        /// <summary> The question that this response refers to</summary>
        public int Question { get { return question; } set { question = value; } }
        /// <summary> The byte value of the question type </summary>
        public QuestionType Type { get { return type; } set { type = value; } }
        /// <summary> The byte array of the remote response, unprocessed</summary>
        public byte[] Response { get { return this.response; } set { response = value; } }
        /// <summary> The processed Answer from this remote</summary>
        public String Answer { get { return answer; } set { answer = value; } }
        /// <summary> The milisecond timestap when the response was receieved</summary>
        public int TimeStamp { get { return timeStamp; } set { timeStamp = value; } }
        /// <summary>The flag wether or not this is a long answer (for high-redundacy)</summary>
        public bool IsLongAnswer { get; set; }
    }

    /// <summary>
    /// This structure is used to notify the OnGraph event.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class RemoteGraph : IRemoteGraph
    {
		/// <summary>
		/// Set only by the fill methods; Buffer is null until one of them has been called, and each
		/// call replaces the previous packet.
		/// </summary>
		private byte[] buffer;

        /// <summary>
        /// Fill the Graph pacaket with the appropriate data for an MC question.
        /// This will fill the `Buffer` property which can be sent to the host.
        /// </summary>
        /// <param name="NumBars">number of bars we are graphing, up to 6</param>
        /// <param name="Bar1">the raw response totals for choice 1. The 
        /// percentage will be calculated automatically.</param>
        /// <param name="Bar2">the raw response totals for choice 2. The 
        /// percentage will be calculated automatically.</param>
        /// <param name="Bar3">the raw response totals for choice 3. The 
        /// percentage will be calculated automatically.</param>
        /// <param name="Bar4">the raw response totals for choice 4. The 
        /// percentage will be calculated automatically.</param>
        /// <param name="Bar5">the raw response totals for choice 5. The 
        /// percentage will be calculated automatically.</param>
        /// <param name="Bar6">the raw response totals for choice 6. The 
        /// percentage will be calculated automatically.</param>
        /// <param name="CorrectAnswer">what choice will be the correct answer</param>
        public void MultipleChoice(int NumBars, int Bar1, int Bar2, int Bar3, int Bar4, int Bar5, int Bar6, int CorrectAnswer)
        {
            float percentTotal = 0;


            // Size is the header, two bytes per count plus one per percentage, then correct answer
            // and end byte. With 3 bars: 7 + 9 + 2 + 1 = 19 bytes.
            if (NumBars < 1) NumBars = 1;
            int numBytes = (7 + (3 * NumBars) + 2 + 1);
            this.buffer = new byte[numBytes];

            // Negative counts are clamped to zero before the totals and percentages are taken.
            if (Bar1 < 0) Bar1 = 0;
            if (Bar2 < 0) Bar2 = 0;
            if (Bar3 < 0) Bar3 = 0;
            if (Bar4 < 0) Bar4 = 0;
            if (Bar5 < 0) Bar5 = 0;
            if (Bar6 < 0) Bar6 = 0;
            if (CorrectAnswer < 0) CorrectAnswer = 0;
            // NumBars was already clamped to at least 1 before the buffer was sized, so this clamp
            // does not change the packet length.
            if (NumBars < 0) NumBars = 1;

            // A zero total is replaced by 1 only to avoid dividing by zero; all percentages then
            // come out 0.
            percentTotal = (float)(Bar1 + Bar2 + Bar3 + Bar4 + Bar5 + Bar6);
            if (percentTotal == 0) percentTotal = 1;
            
            int p1, p2, p3, p4, p5, p6;
            // Adding 0.5 before truncating rounds to the nearest percent. For example 1 of 3 gives
            // 33.33 + 0.5 = 33.83, sent as 33.
            p1 = (int)(((float)Bar1 * 100 / percentTotal) + 0.5f);
            p2 = (int)(((float)Bar2 * 100 / percentTotal) + 0.5f);
            p3 = (int)(((float)Bar3 * 100 / percentTotal) + 0.5f);
            p4 = (int)(((float)Bar4 * 100 / percentTotal) + 0.5f);
            p5 = (int)(((float)Bar5 * 100 / percentTotal) + 0.5f);
            p6 = (int)(((float)Bar6 * 100 / percentTotal) + 0.5f);

            buffer[0] = 0x64; //command header
            buffer[1] = 0x02;


            buffer[2] = 0x01;   //type: MC Graph
            
			// The total is sent high byte first. BitConverter gives little-endian bytes on
			// Windows, so index 1 is the high byte; for 300 this gives 0x01, 0x2C.
			byte[] total = BitConverter.GetBytes((Int16)(Bar1 + Bar2 + Bar3 + Bar4 + Bar5 + Bar6));            
			buffer[3] = total[1];
			buffer[4] = total[0];

            // Byte 5 carries the percentage for the correct choice, or 0xFE when no choice from 1
            // to 6 is marked correct.
            if (CorrectAnswer == 1) buffer[5] = (byte)p1;
            else if (CorrectAnswer == 2) buffer[5] = (byte)p2;
            else if (CorrectAnswer == 3) buffer[5] = (byte)p3;
            else if (CorrectAnswer == 4) buffer[5] = (byte)p4;
            else if (CorrectAnswer == 5) buffer[5] = (byte)p5;
            else if (CorrectAnswer == 6) buffer[5] = (byte)p6;
            else buffer[5] = (byte)0xFE;

            // add number of bars to graph
            buffer[6] = (byte)NumBars;

            // add number of responses to total bars
            buffer[7] = (byte)NumBars;

            // add the number of each response
            int i = 8;

			// Each count is sent as two bytes, high byte first; only the low 16 bits of the int
			// are used.
			byte[] b = BitConverter.GetBytes(Bar1);
			buffer[i++] = b[1];
			buffer[i++] = b[0];
			if (NumBars > 1)
			{
				b = BitConverter.GetBytes(Bar2);
				buffer[i++] = b[1];
				buffer[i++] = b[0];
			}
			if (NumBars > 2)
			{
				b = BitConverter.GetBytes(Bar3);
				buffer[i++] = b[1];
				buffer[i++] = b[0];
			}
			if (NumBars > 3)
			{
				b = BitConverter.GetBytes(Bar4);
				buffer[i++] = b[1];
				buffer[i++] = b[0];
			}
			if (NumBars > 4)
			{
				b = BitConverter.GetBytes(Bar5);
				buffer[i++] = b[1];
				buffer[i++] = b[0];
			}
			if (NumBars > 5)
			{
				b = BitConverter.GetBytes(Bar6);
				buffer[i++] = b[1];
				buffer[i++] = b[0];
			}


            // add the percentages
            buffer[i++] = (byte)p1;
            // Only as many percentages as bars are written, which matches the 3 * NumBars term in
            // the size.
            if (NumBars > 1) buffer[i++] = (byte)p2;
            if (NumBars > 2) buffer[i++] = (byte)p3;
            if (NumBars > 3) buffer[i++] = (byte)p4;
            if (NumBars > 4) buffer[i++] = (byte)p5;
            if (NumBars > 5) buffer[i++] = (byte)p6;

            // add correct answer
            buffer[i++] = (byte)CorrectAnswer; //correct answer
            // The index now points at the last slot, so the end byte lands exactly at the end of
            // the buffer.
            buffer[i] = 0xff; //end byte
            // at the end we have a "buffer" byte array that is the actual packet that is to be sent.

        }

        /// <summary>
        /// Fill the Graph pacaket with the appropriate data for an YesNo question.
        /// This will fill the `Buffer` property which can be sent to the host.
        /// </summary>
        /// <param name="NumYes">the raw number of yes responses</param>
        /// <param name="NumNo">the raw number of no responses</param>
        /// <param name="CorrectAnswer">what choice will be the correct answer</param>
        public void YesNo(int NumYes, int NumNo, int CorrectAnswer)
        {
            float percentTotal = 0;


            // The total is taken before negative counts are clamped, so a negative input changes
            // the divisor used for the percentages.
            percentTotal = (float)(NumYes + NumNo);
            if (percentTotal == 0) percentTotal = 1;
            if (NumYes < 0) NumYes = 0;
            if (NumNo < 0) NumNo = 0;
            if (CorrectAnswer < 0) CorrectAnswer = 0;

            int p1, p2;
            // Rounded to the nearest percent. For example 2 yes and 1 no gives 67 and 33.
            p1 = (int)(((float)NumYes * 100 / percentTotal) + 0.5f);
            p2 = (int)(((float)NumNo * 100 / percentTotal) + 0.5f);

            // buffer is our packet.
            this.buffer = new byte[14];
            this.buffer[0] = 0x64; //command header
            this.buffer[1] = 0x02;


            this.buffer[2] = 0x02;   //type: Y/N Graph
			
			byte[] total = BitConverter.GetBytes((Int16)(NumYes + NumNo));            
			buffer[3] = total[1];
			buffer[4] = total[0];
            
            if (CorrectAnswer == 1) this.buffer[5] = (byte)p1;
            else if (CorrectAnswer == 2) this.buffer[5] = (byte)p2;
            else this.buffer[5] = (byte)0xFE;

            // The counts are sent high byte first, the same as the total.
            byte[] y = BitConverter.GetBytes(NumYes);
			this.buffer[6] = y[1];
			this.buffer[7] = y[0];

			byte[] n = BitConverter.GetBytes(NumNo);
			this.buffer[8] = n[1];
			this.buffer[9] = n[0];
            // add the percentages
            this.buffer[10] = (byte)p1;
            // The fixed 14-byte layout is: 3 header bytes, 2 total, 1 correct percentage, 4
            // counts, 2 percentages, correct answer, end byte.
            this.buffer[11] = (byte)p2;
        
            // add correct answer
            this.buffer[12] = (byte)CorrectAnswer; //correct answer
            this.buffer[13] = 0xff; //end byte
            // at the end we have a "buffer" byte array that is the actual packet that is to be sent.

        }

        /// <summary>
        /// Fill the Graph pacaket with the appropriate data for an generic question.
        /// This will fill the `Buffer` property which can be sent to the host.
        /// </summary>
        /// <param name="NumBars">number of bars we are graphing, up to 3</param>
        /// <param name="Bar1">the raw response totals for choice 1. The 
        /// percentage will be calculated automatically.</param>
        /// <param name="Bar2">the raw response totals for choice 2. The 
        /// percentage will be calculated automatically.</param>
        /// <param name="Bar3">the raw response totals for choice 3. The 
        /// percentage will be calculated automatically.</param>
        /// <param name="descBar1">the choice 1 description</param>        
        /// <param name="descBar2">the choice 2 description</param>
        /// <param name="CorrectAnswer">what choice will be the correct answer</param>
        public void Generic(int NumBars, int Bar1, int Bar2, int Bar3, String descBar1, String descBar2, int CorrectAnswer)
        {
            // Negative bar counts default to two bars. The descriptions must not be null, since
            // their Length is read.
            if (NumBars < 0) NumBars = 2;
            if (Bar1 < 0) Bar1 = 0;
            if (Bar2 < 0) Bar2 = 0;
            if (Bar3 < 0) Bar3 = 0;
            if (CorrectAnswer < 0) CorrectAnswer = 0;

            // Each description is limited to 10 characters, so the description section is at most
            // 21 bytes.
            if( descBar1.Length > 10)
                descBar1 = descBar1.Substring(0, 10);

            if( descBar2.Length > 10)
                descBar2 = descBar2.Substring(0, 10);

            // The size covers 7 header bytes, three bytes per bar, a length byte, both
            // descriptions, a separator byte and the two closing bytes. With 2 bars and
            // descriptions of 3 and 4 characters: 7 + 6 + 1 + 3 + 1 + 4 + 2 = 24.
            int numBytes = (7 + (3 * NumBars) + 1 + descBar1.Length + 1 + descBar2.Length + 2);
            // buffer is our packet.

            
            buffer = new byte[numBytes];
            
            // A zero total is replaced by 1 so the percentages come out 0 instead of failing.
            float total = Bar1 + Bar2 + Bar3;
            if (total == 0) total = 1;

            int p1, p2, p3;
            p1 = (int)((((float)Bar1 * 100) / total) + 0.5f);
            p2 = (int)((((float)Bar2 * 100) / total) + 0.5f);
            p3 = (int)((((float)Bar3 * 100) / total) + 0.5f);
            
            buffer[0] = 0x64; //command header
            buffer[1] = 0x02;


            buffer[2] = 0x03;   //type: Generic Graph

			// Unlike the other graphs, the total is not cast to Int16 first, but only the low two
			// bytes are sent either way.
			byte[] t = BitConverter.GetBytes(Bar1 + Bar2 + Bar3);
			buffer[3] = t[1];
			buffer[4] = t[0];
            if (CorrectAnswer == 1) buffer[5] = (byte)p1;
            else if (CorrectAnswer == 2) buffer[5] = (byte)p2;
            else if (CorrectAnswer == 3) buffer[5] = (byte)p3;
            else buffer[5] = (byte)0xFE;

            // add number of bars to graph
            buffer[6] = (byte)NumBars;

            // add the number of each response
            int i = 7;

			byte[] b = BitConverter.GetBytes(Bar1);
			buffer[i++] = b[1];
			buffer[i++] = b[0];
			if (NumBars > 1)
			{
				b = BitConverter.GetBytes(Bar2);
				buffer[i++] = b[1];
				buffer[i++] = b[0];
			}
			if (NumBars > 2)
			{
				b = BitConverter.GetBytes(Bar3);
				buffer[i++] = b[1];
				buffer[i++] = b[0];
			}

            buffer[i++] = (byte)p1;
            if (NumBars > 1) buffer[i++] = (byte)p2;
            if (NumBars > 2) buffer[i++] = (byte)p3;
            
            // The length byte counts both descriptions plus the 0x0F separator written between
            // them.
            buffer[i++] = (byte)(descBar1.Length+ descBar2.Length+ 1);
            for (int j = 0; j < descBar1.Length; j++)
                buffer[i++] = (byte)descBar1[j];

            buffer[i++] = (byte)0x0F;

            for (int j = 0; j < descBar2.Length; j++)
                buffer[i++] = (byte)descBar2[j];
                        
            // add correct answer
            buffer[i++] = (byte)CorrectAnswer; //correct answer
            buffer[i] = 0xff; //end byte
            // at the end we have a "buffer" byte array that is the actual packet that is to be sent.
        }

        /// <summary>
        /// Fill the Graph pacaket with the appropriate data for an rating scale question.
        /// This will fill the `Buffer` property which can be sent to the host.
        /// </summary>
        /// <param name='Type'>The Lorvator.Shared.QuestionType to use.</param>
        /// <param name="TotalAnswers">The total number of responses that were received in this category. This is used to determine percentage, if needed. RemoteGraph will automatically calculate approprate offset based on question type.</param>
        /// <param name="Mean">The mean (or average) value from the collected data.</param>
        /// <param name="Mode">What was the most frequent response in the collected data.</param>
        /// <param name="RangeLow">What was the low answer in the collected data.</param>
        /// <param name="RangeHi">What was the high answer in the collected data.</param>
        public void RatingScale(QuestionType Type, int TotalAnswers, double Mean, double Mode, int RangeLow, int RangeHi)
        {
            // sanity check the total answers
            if (TotalAnswers < 0) TotalAnswers = 0;

            // The scale code is 0 for RatingScale2, 1 for 7, 2 for 6 and 3 for 5; every other type
            // falls back to 4.
            int ratingScale = 0;
            if (Type == QuestionType.RatingScale2) { ratingScale = 0; }
            else if (Type == QuestionType.RatingScale7) { ratingScale = 1;}
            else if (Type == QuestionType.RatingScale6) { ratingScale = 2;}
            else if (Type == QuestionType.RatingScale5) { ratingScale = 3; }
            else { ratingScale = 4; }

            // The rating scale packet always has a fixed length of 18 bytes.
            int numBytes = (18);
            

            // buffer is our packet.
            this.buffer = new byte[numBytes];
            
            buffer[0] = 0x64; //command header
            buffer[1] = 0x02;

            buffer[2] = 0x04;   //type: RS Graph

			byte[] total = BitConverter.GetBytes((Int16)TotalAnswers);
			buffer[3] = total[1];
			buffer[4] = total[0];
            int tempWidth = RatingScaleOffset((int)Mean, Type);
            // No percentage is sent for a rating scale, so byte 5 is always the 0xFE marker.
            buffer[5] = 0xFE;

            buffer[6] = (byte)ratingScale;

            // The first three bytes are the integer value
            // The mean value is floating point and may have an unknown number 
            // of digits after the decimal point.  This will result in an offset from the array that
            // we distribute to the Qwiz App.
            String value = Mean.ToString();
            // A non-negative mean is formatted as at least two digits and one decimal, such as
            // 3.25 becoming "03.3", so four characters are always available.
            if (Mean >= 0.0) {
                value  = Mean.ToString("00.0");
            } else {
                // A negative mean is reformatted only when it is a whole number, such as -2
                // becoming "-2.0". Otherwise the default text is kept, and a value like -1.5 has
                // only four characters when the fraction has one digit.
                decimal decMean = (decimal)Mean;
                decimal whole = decimal.Truncate(decMean);
                if ((decMean - whole) == 0)
                {
                    value = Mean.ToString("0.0");
                }
            }
            // check if 1st character is a zero and if so replace array value with a space
            if (value[0] == 0x30)
            {
                buffer[7] = 0x20;
            }
            else
            {
                buffer[7] = (byte)value[0];
            }
            // Exactly four characters are copied. A value of 100 or more, shown as "100.0", is
            // therefore cut to "100.".
            buffer[8] = (byte)value[1];
            buffer[9] = (byte)value[2];
            buffer[10] = (byte)value[3];

            // The mode value is stored in much the same way as the mean.
            value = Mode.ToString();
            // The mode follows the same formatting and four-character rules as the mean.
            if (Mode >= 0.0) {
                value = Mode.ToString("00.0");
            } else {
                decimal decMode = (decimal)Mode;
                decimal whole = decimal.Truncate(decMode);
                if ((decMode - whole) == 0)
                {                    
                    value = Mode.ToString("0.0");
                }
            }
            // check if 1st character is a zero and if so replace array value with a space
            if (value[0] == 0x30)
            {
                buffer[11] = 0x20;
            }
            else
            {
                buffer[11] = (byte)value[0];
            }
            buffer[12] = (byte)value[1];
            buffer[13] = (byte)value[2];
            buffer[14] = (byte)value[3];

            // The range ends are sent as positions from 0 to 100 along the scale, truncated to one
            // byte.
            int tempWidthLow = RatingScaleOffset(RangeLow, Type);
            buffer[15] = (byte)tempWidthLow;
            int tempWidthHigh = RatingScaleOffset(RangeHi, Type);
            buffer[16] = (byte)tempWidthHigh;
            

            buffer[17] = 0xff; //end byte
        }

        /// <summary>
        /// Maps a scale value to a percent position along its scale. Types with no case here return
        /// 0.
        /// </summary>
        private int RatingScaleOffset(int value, QuestionType type)
        {
            int tempWidth = 0;
            switch(type)
            {  
                case QuestionType.RatingScale2:
                    // this is the offset that is related to the Qwiz Teacher Side that uses 1 - 10
                    tempWidth = ((value - 1) * 100)/9;
                    break;
                case QuestionType.RatingScale3:
                    // this is the offset that is related to the Qwiz Teacher Side that uses 1 - 7
                    tempWidth = ((value - 1) * 100)/6;
                    break;
                case QuestionType.RatingScale4:
                    // this is the offset that is related to the Qwiz Teacher Side that uses 1 - 100
                    tempWidth = ((value - 1) * 100)/99;
                    break;
                case QuestionType.RatingScale5:
                    // this is the offset that is related to the Qwiz Teacher Side that uses 1 - 5
                    tempWidth = ((value - 1) * 100)/4;
                    break;
                case QuestionType.RatingScale6:
                    // this is the offset that is related to the Qwiz Teacher Side that uses -3 - 3
                    tempWidth = ((value + 3) * 100) / 6;
                    break;
                case QuestionType.RatingScale7:
                    // for 8b clicker.  this is the offset that is related to the Qwiz Teacher Side that uses -5 - 5
                    tempWidth = ((value + 5) * 100) / 10;
                    break;
            }

            return tempWidth;
        }

        /// <summary>
        /// The data buffer in terms of bytes to send to the RF Host
        /// </summary>
        /// <returns>
        /// A byte array with all of the appropriate data already loaded
        /// </returns>
        public byte[] Buffer
        {
            get
            {
                return buffer;
            }
        }
        
    }

    /// <summary>
    /// This struct is used to notify  the OnLastResponse event.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]    
    public class TestModeQuestionResponse : ITestModeQuestionResponse
    {
        private byte numQuestions;
        private byte startNumber;

        /// <summary> the number of questions</summary>
        /// <value>A byte representing the number of questions</value>
        public byte NumQuestions { get { return numQuestions; } set { numQuestions = value; } }
        /// <summary> the start number</summary>
        /// <value>A byte representing the number to start at</value>
        public byte StartNumber { get { return startNumber; } set { startNumber = value; } }
    }
    
    /// <summary>
    /// This struct is used to notify the TestModeResponse event.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]    
    public class TestModeAnswerResponse : ITestModeAnswerResponse
    {
        private short questionNumber;
        private QuestionType type;
        private String answer;

        /// <summary> The question number</summary>
        /// <value>
        /// Please note that the question is zero based.
        /// <list type="bullet">
        /// <item>Zero is first question</item>
		/// <item>One is second question</item>
		/// <item>etc. . .</item>
        /// </list>
        /// </value>
		public short QuestionNumber { get { return questionNumber; } set { questionNumber = value; } }
        /// <summary> What type of question is it</summary>
        ///<value>
        /// An int specifying the QuestionType used. Possible values are:
	    /// <list type="bullet">
		/// <item>QuestionType.Normal</item>
		/// <item>QuestionType.MultipleChoice</item>
		/// <item>QuestionType.TrueFalse</item>
		/// <item>QuestionType.Numeric</item>
        /// <item>QuestionType.Placement</item>
        /// <item>QuestionType.YesNo</item>
        /// <item>QuestionType.Generic</item>
        /// <item>QuestionType.RatingScale2</item>
        /// <item>QuestionType.RatingScale3</item>
        /// <item>QuestionType.RatingScale4</item>
        /// <item>QuestionType.RatingScale5</item>
        /// <item>QuestionType.Numeric8Nybble</item>
        /// <item>QuestionType.NumericVar</item>
        /// <item>QuestionType.RatingScale6</item>
        /// <item>QuestionType.RatingScale7</item>
        /// </list>
        /// </value>
        public QuestionType Type { get { return type; } set { type = value; } }
        /// <summary> The actual answer for the question </summary>
        /// <value>
        /// The representation of the answer to the question.  
        /// 
        /// For multiple choice questions, Answer will be mapped with the following names:
        /// <list type="bullet">
        /// <item>Option1/A = 7</item>
        /// <item>Option2/B = 11</item>
        /// <item>Option3/C = 13</item>
        /// <item>Option4/D = 14</item>
        /// <item>Option5/E = 19</item>
        /// <item>Option6/F =  21</item>
        /// <item>None = 0</item>
        /// </list>
        /// 
        /// For boolean questions, Answer will be mapped with the following names:
        /// <list type="bullet">
        /// <item>Yes/True = 1</item>
        /// <item>No/False = 0</item>
        /// </list>
        /// 
        /// For numeric questions, the value of Answer will be whatever the user entered.
        /// </value>
        public String Answer { get { return answer; } set { answer = value; } }

        /// <summary>
        /// Is the value of this answer longer than two characters (used for High-Redundacy)
        /// </summary>
        public bool IsLongAnswer { get; set; }
    }
    
    /// <summary>
    /// This structure is used to notify the OnVirtualKeypress events.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class VirtualKeyPress : IVirtualKeyPress
    {
        private char key;
        private int question;
        /// <summary> The question number this key was pressed at</summary>
        public int Question { get { return question; } set { question = value; } }
        /// <summary> The key that was sent over the prot</summary>
        public char Key { get { return key; } set { key = value; } }
    }

    /// <summary>
    /// A class representing a Qwiz Instructor Command.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class InstructorCommand : IInstructorCommand
    {
        private KeyPress key;
        private int question;

        /// <summary>
        /// The question number the command was recorded at.
        /// </summary>
        public int Question { get { return question; } set { question = value; } }
        /// <summary>
        /// The instructor key.
        /// </summary>
        public KeyPress KeyPress { get { return key; } set { key = value; } }
    }

    /// <summary>
    /// A class representing a Qwiz Session.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class SessionInfo : ISessionInfo
    {

        /// <summary> the sessionID of the session </summary>
        /// <value>An unsigned int with the session ID between, {0 - 65535 }</value>
        public int SessionID { get; set; }

        /// <summary> the session type of the session </summary>
        /// <value>A SessionType enum for the type of session. Possible values:
        /// Normal, DrillTest, Test, Survey, Undefined
        /// </value>
        public SessionType SessionType { get; set; }

        /// <summary> the session size of the session </summary>
        /// <value>An SessionSize enum with the session size. Possible values:
        /// Small, Huge
        /// </value>
        public SessionSize SessionSize { get; set; }
    }
}
