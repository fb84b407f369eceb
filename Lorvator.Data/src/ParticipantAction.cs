/*
 * Serializable participant actions: none, login, deny, add-and-login, answer and remove.
 */
using System;

namespace Lorvator.Data
{
	[Serializable]
	public enum ParticipantAction
	{
		None				= 0,
		Login				= 1,
		Deny				= 2,
		AddAndLogin			= 3,
		Answer				= 4,
		Remove				= 5,
	}
}
