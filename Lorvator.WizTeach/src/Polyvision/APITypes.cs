using System;

namespace Lorvator.WizTeach.Polyvision
{
	/// <summary>A board from the board list reply (sizes in mils)</summary>
	public class APIBoard
	{
		public int handle;
		public int width;
		public int height;
		public BoardType type;
	}

	/// <summary>One ink point reported by a hooked board</summary>
	public class APIPoint
	{
		public int id;
		public int x;
		public int y;
		public int pressure;
		public bool penUp;

		public APIPoint(API.PVIAPI_INKDATA data)
		{
			id = data.id;
			x = data.xpos;
			y = data.ypos;
			pressure = data.pressure;
			penUp = data.penUP != 0;
		}
	}

	/// <summary>Thrown when the connection to pvserver cannot be made</summary>
	public class APIException : Exception
	{
		public APIException(string message) : base(message)
		{
		}
	}

	/// <summary>A response: its type, error code and value (the command answered, or the version)</summary>
	public class ResponseEventArgs : EventArgs
	{
		public readonly ResponseEventType type;
		public readonly ErrorCode error;
		public readonly int value;

		public ResponseEventArgs(ResponseEventType type, ErrorCode error, int value)
		{
			this.type = type;
			this.error = error;
			this.value = value;
		}
	}

	public class PointEventArgs : EventArgs
	{
		public readonly APIPoint point;

		public PointEventArgs(APIPoint point)
		{
			this.point = point;
		}
	}
}
