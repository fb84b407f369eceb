/*
 * Defines the shared vocabulary for driving handheld remotes through a base unit. The enums name
 * login kinds, menus, storage modes, key codes, test states and event kinds, and the interfaces
 * describe what a base implementation and its event arguments expose. IRemoteBase holds the core
 * commands and raises RemoteEvent, and each RemoteEventArgs carries a RemoteEventType.
 * IRemoteBase3 and IRemoteBaseCOM are separate interfaces that add further operations, so a class
 * implements them alongside IRemoteBase. No logic lives here, and all behaviour belongs to the
 * implementing classes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Lorvator.Remotes
{
	#region Enums

	/// <summary>
	/// The values 0 to 2 are distinct codes, while 0x20, 0x40 and 0x80 are single bits. A
	/// combination such as UserID | HasExpDate = 0x0082 keeps both parts, but without [Flags]
	/// ToString prints it as a number.
	/// </summary>
	public enum LoginType : int
	{
		OpenSession = 0x0000,
		SessionID = 0x0001,
		UserID = 0x0002,
		IsQ2Remote = 0x0020,
		HasDefaultRemoteID = 0x0040,
		HasExpDate = 0x0080,
	}

	/// <summary>
	/// Each member is a single bit, so menus combine, e.g. SessionLogin | SessionChangeUserID =
	/// 0x000C, before being passed to DisableMenu.
	/// </summary>
	[Flags]
	public enum RemoteMenu : int
	{
		None = 0,
		LoginChangeSessionID = 0x0001, // change session id entry with "*" first of screen
		LoginChangeUserID = 0x0002, // change user id entry with "*" first of screen
		SessionLogin = 0x0004, // allows "user id and session id" entry
		SessionChangeUserID = 0x0008, // same as above, but once logged in, "*" first of screen can be used
		DisableKeypressDisplayQ2 = 0x0010, // disables button presses from displaying L1 lines on Q2 screen
	}

	/// <summary>
	/// The two bits combine, so InControl | KeyBoardMode = 3; the result goes to SetTabletMode with
	/// a tablet ID.
	/// </summary>
	[Flags]
	public enum TabletMode : int
	{
		InControl = 0x0001,
		KeyBoardMode = 0x0002,
	}

	/// <summary>
	/// Implicitly numbered 0 to 4 in the listed order.
	/// </summary>
	public enum SessionSize : int
	{
		Small = 0,
		Medium,
		Large,
		ExtraLarge,
		Huge,
	}

	public enum RemoteHelp : int
	{
		RemoteClearHelp = 0,
		RemoteRequestHelp,
		SoftwareClearHelp,
		RemoteRequestHelpGlobal,
		SoftwareClearAll,
		InstructorClearAll,
	}

	public enum Status : int
	{
		NotInitialized = 0,
		NotLoggedOn,
		Idle,
		ActiveQuestion,
		CompletedQuestion,
	}

	/// <summary>
	/// The low bits select text storage, 0x10 to 0x30 select type storage, and 0x40 and 0x80 are
	/// separate options. TypeHost and QuestionIncludesText share 0x0010, so a value carrying that
	/// bit cannot show which meaning was meant, and Enum.ToString returns only one of the two
	/// names.
	/// </summary>
	public enum Storage : int
	{
		NoStorage = 0x0000,
		TextHost = 0x0001,
		TextRemote = 0x0002,
		TextHostAndRemote = 0x0003, // TextHost | TextRemote,
		TypeHost = 0x0010,
		QuestionIncludesText = 0x0010,
		TypeRemote = 0x0020,
		TypeHostAndRemote = 0x0030, // TypeHost | TypeRemote,
		NoSend = 0x0040,
		AllowMultipleAnswers = 0x0080,
	}

	/// <summary>
	/// Numbering starts at 1, so 0 names no list; the later members take 2 through 7. MenuShowList
	/// receives these values.
	/// </summary>
	public enum ListType : int
	{
		PresenterNotes = 1,
		ResponseDetails,
		ResponseTimes,
		NoResponses,
		GenericList,
		SpecialModeList,
		CombinedNotes,
	}

	/// <summary>
	/// Each value is the character code of a key, e.g. Key5 = '5' = 0x35, so a received char can be
	/// cast straight to KeyPress. Case matters: 'G' is Graph but 'g' is Gate, 'X' is KeyExtended
	/// but 'x' is Max, and 'C' is KeyClear but 'c' is CL2.
	/// </summary>
	public enum KeyPress : int
	{
		KeyQ6Alpha = '#',
		KeyMinus = '-',
		KeyDot = '.',
		KeySlash = '/',
		Key0 = '0',
		Key1 = '1',
		Key2 = '2',
		Key3 = '3',
		Key4 = '4',
		Key5 = '5',
		Key6 = '6',
		Key7 = '7',
		Key8 = '8',
		Key9 = '9',
		KeyBackLight = 'B',
		KeyClear = 'C',
		KeyDown = 'D',
		KeyEnter = 'E',
		KeyFalse = 'F',
		KeyHelp = 'H',
		KeyLeft = 'L',
		KeyMenu = 'M',
		KeyQ6Symbol = '@',
		KeyQ6A = 'J',
		KeyQ6B = 'K',
		KeyQ6MenuOption9 = 'O',
		KeyQ6MenuOption10 = 'P',

		KeyRight = 'R',
		KeySend = 'S',
		KeyTrue = 'T',
		KeyUp = 'U',

		// extended key press
		KeyExtended = 'X',

		KeySpace = '_',

		// instructor unit keys of the chart, game and navigation functions
		Graph = 'G',
		Gate = 'g',
		Erase = 'e',
		Exit = 'Q',
		Min = 'n',
		Max = 'x',
		CL2 = 'c',
		/// <summary>
		/// Unlike every other member, these two are written as numbers below 0x20 rather than as
		/// printable characters.
		/// </summary>
		CtrlChart = 0x07,
		CtrlPause = 0x10
	}

	// Bit Fields for test behavior flags
	[Flags]
	public enum TestType : int
	{
		/// <summary>
		/// The bits combine, e.g. AllowMultipleAnswers | SurveyMode = 0x0009.
		/// </summary>
		None = 0,
		AllowMultipleAnswers = 0x0001,
		AllowSkippedQuestions = 0x0002,
		UseGlobalTestStatus = 0x0004,
		SurveyMode = 0x0008,
		TestHasQuestionText = 0x0010,
	}

	/// <summary>
	/// The values skip 3, so each non-None status is its own bit even though the enum has no
	/// [Flags].
	/// </summary>
	public enum TestStatus : int
	{
		None = 0,
		NotStarted = 1,
		Started = 2,
		Completed = 4,
	}

	/// <summary>
	/// The settings SendGenericData carries.
	/// </summary>
	public enum SettingCode : byte
	{
		/// <summary>
		/// SendGenericData takes a plain byte, so callers cast, e.g.
		/// (byte)SettingCode.DesiredChannel.
		/// </summary>
		DesiredChannel = 0x01,
	}

	public enum TestFeedback : int
	{
		Received = 0,
		Invalid = 1,
		Wrong = 2,
		Correct = 3,
		None = 4,
		Clear = 5,
		AnswerExists = 6,
	}

	/// <summary>
	/// MenuSendExtendedItemData takes its action as a byte, so these values are cast when sent.
	/// </summary>
	public enum MenuAction : int
	{
		None = 0,
		DisplayHelpRequests = 1,
		DisplayPoseNewQuestion = 2,
		RequestPrivateGraph = 3,
		DisplayPickSpecial = 4,
		SendAsKeyPress = 5,
	}

	/// <summary>
	/// Numbering starts at 1, so 0 names no sub-command.
	/// </summary>
	public enum MenuSubCommand : int
	{
		ListRequest = 1,
		ShowNewList = 2,
		ClearList = 3,
		RequestItemData = 4,
		ItemSelect = 5,
		ExtendedListItemDataRequest = 6,
	}

	public enum LorvatorDevice : int
	{
		Host = 2,
		Tablet = 3,
	}

	/// <summary>
	/// The values 0 to 31 run without gaps, and the connect and disconnect kinds sit apart at 252
	/// to 255, so every value fits in one byte.
	/// </summary>
	public enum RemoteEventType : int
	{
		EngineerTest = 0,
		FirmwareUpdate = 1,
		Status = 2,
		Level = 3,
		Kill = 4,
		Test = 5,
		Question = 6,
		Help = 7,
		NetworkLogin = 8,
		NetworkUserInfo = 9,
		Instructor = 10,
		DataNameRequest = 11,
		DataChartRequest = 12,
		DataHelpRequest = 13,
		DataAnswerDataRequest = 14,
		SkippedQuestion = 15,
		TabletSoftKey = 16,
		TabletRequestListInfo = 17,
		TabletRequestListData = 18,
		TabletListItemSelected = 19,
		VirtualKey = 20,
		TabletModeExit = 21,
		ChannelConflict = 22,
		DataLongAnswerDataRequest = 23,
		DataQuestionTextInfoRequest = 24,
		DataQuestionTextDataRequest = 25,
		DataAdaptiveSession = 26,
		DataAdaptiveSessionNav = 27,
		DataPickSpecial = 28,
		DataTotalRemotes = 29,
		InstructorRequestExtendedListData = 30,
		/// <summary>
		/// Raised by the session engine itself: Value is the participant ID a remote was given.
		/// </summary>
		ParticipantID = 31,
		BootloaderConnect = 0x00FC,
		BootloaderDisconnect = 0x00FD,
		HIDHostConnect = 0x00FE,
		HIDHostDisconnect = 0x00FF,
	}

	/// <summary>
	/// The numbering has gaps: 3 and 8 through 17 are unused, and QuestionText is 18.
	/// </summary>
	public enum TestEventType : int
	{
		Setup = 0,
		InfoRequest = 1,
		QuestionRequest = 2,
		Status = 4,
		AnswerData = 5,
		Completed = 6,
		LongAnswerData = 7,
		QuestionText = 18,
	}
	#endregion // Enums

	/// <summary>
	/// Has the same signature as IRemoteEvents.RemoteEvent, so one handler method can serve both.
	/// </summary>
	public delegate void RemoteEventHandler(object sender, RemoteEventArgs e);   // delegate for events

	#region Interfaces

	/// <summary>
	/// Commands are issued through these methods, and notifications arrive through RemoteEvent.
	/// Several calls come in overload families where the shorter form leaves out the trailing
	/// parameter, such as AcceptLogin with or without an AnswerStatus.
	/// </summary>
	public interface IRemoteBase
	{

		bool Open();
		bool Open(string port);
		void Close();
		void KillRemote(short remote);
		void RequestUserLogin(short tempID);
		void GetStatus();
		void Toggle();

		void ClearTxBuffer();
		void ClearRxBuffer();

		void AcknowledgeHelp(short Remote);
		void AcknowledgeAllHelp();
		void ConfigureSession(int sessionID, Lorvator.Shared.SessionType sessionType, int classSize);
		void AcceptLogin(int remoteUID, short tempID, short remoteID);
		void AcceptLogin(int remoteUID, short tempID, short remoteID, AnswerStatus status);
		void DenyLogin(int remoteUID, short tempID, DenyReason reason);
		void DisableMenu(RemoteMenu menu);

		void Question(int number, Lorvator.Shared.QuestionType type, Storage storage);
		void Flash(short remote);

		void SendDataParticipantName(short remote, string name);
		/// <summary>
		/// The array is taken by ref, so an implementation may replace the caller's array
		/// reference.
		/// </summary>
		void SendDataHelpUpdate(ref short[] remoteIDs);
		void SendDataGraph(RemoteGraph graph);
		void SendDataAnswerData(short remote, int questionNumber, Lorvator.Shared.QuestionType type, Lorvator.Shared.Feedback feedback, string answer);
		void Idle();
		void SetIdleText(string text);
		void SendFeedback(short remote, bool correct);

		void StartTestMode(int testNumber, byte activityID, TestStatus status, short numQuestions, TestType type);

		void TestModeInfoRequest(short remoteNumber, int testNumber, byte activityID, TestStatus status, short numQuestions, TestType type);
		/// <summary>
		/// types is an untyped ArrayList, so the element type is not enforced when compiling.
		/// </summary>
		void TestModeQuestionRequest(short remoteNumber, int testNumber, byte activityID, TestStatus status, short numRequested, short startNumber, ArrayList types);
		void TestModeStatus(byte activityID, TestStatus status);
		void TestModeResponse(short remoteNumber, int testNumber, byte activityID, TestStatus status, short questionNumber, TestFeedback feedback);
		void TestModeResponse(short remoteNumber, int testNumber, byte activityID, TestStatus status, short questionNumber, TestFeedback feedback, bool isQ2Alternate);
		void TestModeComplete(short remoteNumber, int testNumber, byte activityID);
		void TestModeComplete(short remoteNumber, int testNumber, byte activityID, string statusMsg);
		void TestModeComplete(short remoteNumber, int testNumber, byte activityID, string statusMsg, bool isQ2Remote);

		void StartFreeFormMode();
		void StopFreeFormMode();
		void FreeFormQuestion(short remoteNumber, short questionNumber, Lorvator.Shared.QuestionType type, Storage storage, string text);

		void InvalidDataQ2(short remoteNumber);
		void NoMultipleAnswersQ2(short remoteNumber);

		void SetTabletMode(TabletMode mode, int tabletID);
		void MenuClearList();
		void MenuShowList(ListType type, int numItems);
		void MenuShowList(ListType type, int numItems, bool isResponse);
		void MenuSendItemData(int itemNumber, int itemID, string text);
		void MenuSendItemData(int itemNumber, int itemID, string text, bool selectable);
		/// <summary>
		/// keypress is a char, so a KeyPress value needs a cast, e.g. (char)KeyPress.KeyEnter =
		/// 'E'.
		/// </summary>
		void MenuSendExtendedItemData(int itemNumber, byte menuAction, char keypress, bool forwardToPC, string itemText);
		void ForceChannelScan(HostChannel channel);
		/// <summary>
		/// Sends a setting (SettingCode) to the remotes; data is passed by ref like the help update.
		/// </summary>
		void SendGenericData(byte settingCode, ref byte[] data);

		// settable properties
		string TextEncoding { set; }
		int SessionID { get; set; }
		int FilterRate { get; set; }

		// public properties
		string Port { get; }
		bool IsOpen { get; }
		float Version { get; }
		/// <summary>
		/// This property returns BaseStatus, not the Status enum declared above, despite the shared
		/// name.
		/// </summary>
		BaseStatus Status { get; }

		// events
		event RemoteEventHandler RemoteEvent;
	}

	/// <summary>
	/// IRemoteBase3 does not inherit IRemoteBase, so callers holding an IRemoteBase must cast or
	/// test with "is" to reach these members.
	/// </summary>
	public interface IRemoteBase3
	{
		ISessionInfo GetLastSession();
		bool RestoreLastSession();
		void ForceReset();

		void SendLongAnswerFeedback(short remoteNumber, TestFeedback feedback);
		void SendLongAnswerFeedback(short remoteNumber, byte startByte, TestFeedback feedback);

		void TestModeLongAnswerFeedback(short remoteNumber, int testNumber, byte activityID, TestStatus status, short questionNumber, TestFeedback feedback);
		void TestModeLongAnswerFeedback(short remoteNumber, int testNumber, byte activityID, TestStatus status, short questionNumber, byte startByte, TestFeedback feedback);

		void SendDataLongAnswerData(short remote, int questionNumber, Lorvator.Shared.QuestionType type, TestFeedback feedback, string answer);
		void SendDataLongAnswerData(short remote, int questionNumber, Lorvator.Shared.QuestionType type, TestFeedback feedback, string answer, int startByte);

		void SendDataQuestionTextInfo(short remote, int questionNumber, int questionTextLength, int altTextLength, Lorvator.Shared.TextType altTextType);
		void SendDataQuestionTextData(short remote, int questionNumber, string text, Lorvator.Shared.TextType textType);
		void SendDataQuestionTextData(short remote, int questionNumber, string text, Lorvator.Shared.TextType textType, int startByte);
	}

	/// <summary>
	/// DetectBase returns an untyped ArrayList, and Toggle(string) adds a port-specific form beside
	/// IRemoteBase.Toggle().
	/// </summary>
	public interface IRemoteBaseCOM
	{
		ArrayList DetectBase();
		void Toggle(string Port);

		int GetHostID(string comPort);
	}

	public interface IRemoteGraph
	{
		void MultipleChoice(int NumBars, int Bar1, int Bar2, int Bar3, int Bar4, int Bar5, int Bar6, int CorrectAnswer);
		void YesNo(int NumYes, int NumNo, int CorrectAnswer);
		void Generic(int NumBars, int Bar1, int Bar2, int Bar3, string descBar1, string descBar2, int CorrectAnswer);
		void RatingScale(Lorvator.Shared.QuestionType Type, int TotalAnswers, double Mean, double Mode, int RangeLow, int RangeHi);
	}

	/// <summary>
	/// The LoginType property shares its name with its enum type, which C# allows.
	/// </summary>
	public interface IRemoteLogin
	{
		string UserID { get; set; }
		LoginType LoginType { get; set; }
		int TypeValue { get; set; }
		int ExpirationDate { get; set; }
	}

	public interface ISessionInfo
	{
		int SessionID { get; set; }
		Lorvator.Shared.SessionType SessionType { get; set; }
		SessionSize SessionSize { get; set; }
	}

	/// <summary>
	/// Value is object, so a handler casts it according to Type; for a ParticipantID event it holds
	/// the participant ID.
	/// </summary>
	public interface IRemoteEventArgs   // for events
	{
		int RemoteSerial { get; set; }
		short Remote { get; set; }
		object Value { get; set; }
		RemoteEventType Type { get; set; }
	}

	/// <summary>
	/// Declared as an IDispatch interface, so COM clients bind to RemoteEvent late through
	/// IDispatch.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IRemoteEvents   // for events
	{
		void RemoteEvent(Object sender, RemoteEventArgs e);
	}


	/// <summary>
	/// Both counts are bytes, limited to 0 to 255, while TestModeQuestionRequest takes shorts for
	/// the same quantities.
	/// </summary>
	public interface ITestModeQuestionResponse
	{
		byte NumQuestions { get; set; }
		byte StartNumber { get; set; }
	}

	public interface ITestModeAnswerResponse
	{
		short QuestionNumber { get; set; }
		Lorvator.Shared.QuestionType Type { get; set; }
		string Answer { get; set; }
	}

	/// <summary>
	/// ActivityID is a short here, while the IRemoteBase test methods take activityID as a byte.
	/// </summary>
	public interface ITestEventArgs //info passed back for events
	{
		short ActivityID { get; set; }
		int TestNumber { get; set; }
		object Value { get; set; }
		TestEventType Type { get; set; }
	}

	/// <summary>
	/// Key uses the same character codes as KeyPress, so it can be cast to that enum.
	/// </summary>
	public interface IVirtualKeyPress
	{
		int Question { get; set; }
		char Key { get; set; }
	}

	#endregion // Interfaces
}
