using System;
using System.Xml.Serialization;

namespace Lorvator.Data
{
	/// <summary>
	/// Values 7 to 14 are restrictions on which presentation kinds are allowed, not kinds of
	/// presentation themselves.
	/// </summary>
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
		OnlyNormalAndSequentialGames = 14
	}
}
