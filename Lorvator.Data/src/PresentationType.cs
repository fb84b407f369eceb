/*
 * Serializable list of presentation kinds and restriction values, each with an explicit number
 * from 0 to 40. Changing a number changes what any stored integer form of that value means, so new
 * members take new numbers.
 */
using System;
using System.Xml.Serialization;

namespace Lorvator.Data
{
	[Serializable]
	public enum PresentationType
	{
		Normal					= 0,
		Template				= 1,
		SelfPaced				= 2,
		MultipleSelfPaced		= 3,
		Spontaneous				= 4,
		Game					= 5,
		AutoPilot				= 6,
		NoAutoPilot				= 7,
		NoAnswerKey				= 8,
		NoGames					= 9,
		NoAKAndGames			= 10,
		OnlyNormal				= 11,
		OnlySelfPaced			= 12,
		OnlyMultiple			= 13,
		OnlyNormalAndSequentialGames = 14,
		// The setup forms, the players and the AIR bridge name these kinds and restrictions too.
		LorvatorLocal = 15,
		LorvatorLocalQuickQRX = 16,
		Flash = 17,
		Stage = 18,
		Modify = 19,
		Review = 20,
		Vote = 21,
		LiveTesting = 22,
		Base_Multiple = 23,
		Competition = 24,
		Synaptiqs = 25,
		SelfPacedBasic = 26,
		SelfPacedScratchCard = 27,
		AutoPilotLimited = 28,
		AutoPilotWithFeedback = 29,
		AutoPilotWithoutFeedbackOnRemote = 30,
		AutoPilotWithoutQuestionOnRemote = 31,
		/// <summary>
		/// The upper-case names from here on are separate members from similarly named ones above,
		/// such as SELF_PACED beside SelfPaced, each with its own number.
		/// </summary>
		SELF_PACED = 32,
		AUTO_SLIDE = 33,
		EVIDENCE_BROWSER = 34,
		QUANDARY = 35,
		QUANDARY_GAME = 36,
		QUANDARY_GAME_PRO = 37,
		QUANDARY_SELF_PACED = 38,
		INFUSE_GAME = 39,
		LIVE_QUIZ = 40
	}
}
