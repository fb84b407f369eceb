using System;
using Lorvator.Shared;

namespace Lorvator.Remotes.Networked
{
	/// <summary>Signature of QVRStreamSession.DataEvent: one complete message's bytes.</summary>
	public delegate void DataEventHandler(object sender, byte[] e);

	/// <summary>
	/// Builds the message a received buffer holds, by the type byte that follows its length.
	/// Null for a type with no reader.
	/// </summary>
	internal static class QVRMessageFactory
	{
		public static IMessage CreateMessage(byte[] buffer)
		{
			if (buffer.Length < 5)
				return null;
			switch ((MessageType)buffer[4])
			{
				case MessageType.Feedback:
					return MessageFeedback.DeSerialize(buffer);
			}
			return null;
		}
	}
}
