using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.InteropServices;


namespace Lorvator.WizTeach.Polyvision
{
	/// <summary>
	/// Main API Class to interface with Polyvision,
	/// All communication with the PolyVision server must be done via this class.
	/// 
	/// Information will only be returned via Events.
	/// </summary>
	public class API
	{
        //Command Constants
#pragma warning disable 169    //ignore warning is never used
        private const int API_NO_COMMAND = -1;
#pragma warning restore 169
		/// <summary>
		/// These codes travel in the Int16 cmd field of PVAPI_CMD.
		/// </summary>
		private const int API_GET_VERSION			= 0;
		public const  int API_GET_BOARD_LIST		= 1;
		private const int API_OPEN_BOARD			= 2;
		private const int API_CLOSE_BOARD			= 3;
		private const int API_DISABLE_BTN			= 4;
		private const int API_ENABLE_BTN			= 5;
		private const int API_HOOK_BTN_MSG			= 6;
		private const int API_UNHOOK_BTN_MSG		= 7;
		private const int API_PERFORM_BTN_ACTION	= 8;
		private const int API_OEM_EXTEND			= 9;
		private const int API_PERFORM_BUTTON_ACTION	= 10;
		private const int API_ADD_OEM_BUTTON		= 11;
		private const int API_HOOK_INK_MSGS			= 12;
		private const int API_STOP_RECODING_INK		= 13;
		private const int API_SHOW_CONFIG_DIALOG	= 14;
		private const int API_SYSMENU_ENABLE		= 15;
		private const int API_SYSMENU_ADD_ITEM		= 16;
		private const int API_SYSMENU_REMOVE_ITEM	= 17;

		/// <summary>
		/// API_INKDATA used to store initial data about a point
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct PVIAPI_INKDATA{
			/// <summary>
			/// Unique point Id
			/// </summary>
			public Int32 id;
			/// <summary>
			/// X co-ordinate of the current point
			/// </summary>
			public Int16 xpos;				
			/// <summary>
			/// Y co-ordinate of the current point
			/// </summary>
			public Int16 ypos;				
			/// <summary>
			/// Pressure being exerted by the pen
			/// </summary>
			public Int16 pressure;			
			/// <summary>
			/// Indicates if the Pen is UP or Down
			/// </summary>
			public byte penUP;
		}

		/// <summary>
		/// Event triggered when a PolyVision reports a "point"
		/// </summary>
		public event PointEventHandler pointEvent;

		/// <summary>
		/// Event is triggered when a PolyVision command has been completed
		/// </summary>
		public event ResponseEventHandler responseEvent;

		/// <summary>
		/// Pack=1 makes PVAPI_CMD 6 bytes (a 2-byte cmd plus a 4-byte datalen) with no padding
		/// between them, so the header matches the server's layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)] //needed so that when the struct is sent, the data is sent back to back
		struct PVAPI_BOARD
		{	
            private int handle;
		}

		/// <summary>
		/// Pack=1 makes each item 14 bytes (4 + 2 + 4 + 4). The board list reply is cut into slices
		/// of this size.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]//needed so that when the struct is sent, the data is sent back to back
		struct PVAPI_BOARDLISTITEM
		{
			public Int32 handle;
			public Int16 brdtype;
			public Int32 brdwidth;  // Width of the board in mils
			public Int32 brdhieght; // Height of the board in mils
		}


		/// <summary>
		/// Pack=1 keeps this header at 6 bytes. With default packing, datalen would be aligned to 4
		/// and the header would grow to 8.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]//needed so that when the struct is sent, the data is sent back to back
		struct PVAPI_CMD
		{
			public Int16 cmd;
			public Int32 datalen;
		}

		/// <summary>
		/// This is never marshalled as a whole. The header and the buffer are written to the stream
		/// one after the other.
		/// </summary>
		struct PVAPI_CMD_PAYLOAD
		{
			public PVAPI_CMD pvapi_cmd;
			public byte[] buffer;
		}

		[StructLayout(LayoutKind.Sequential, Pack=1)]
		struct PVAPI_OPEN_BOARD
		{
			public int handle;
			/// <summary>
			/// By default a bool marshals as a 4-byte Win32 BOOL, so this struct serialises to 8
			/// bytes.
			/// </summary>
			public bool share;
		}

		[StructLayout(LayoutKind.Sequential, Pack=1)]
		struct PVAPI_RESPVAL
		{
			/// <summary>
			/// The marshalled size of this field depends on the enum's underlying type. That size
			/// also sets the length of every response header read.
			/// </summary>
			public ResponseEventType ResponseType;
			public Int32 ResponseValue;
			public Int32 DataLength;
		}

		private int								mPort;
		private TcpClient						mClient;
		private NetworkStream					mStream;
		/// <summary>
		/// A Queue hands out the commands in the order they were queued, so several requests are
		/// sent oldest first.
		/// </summary>
		private Queue<PVAPI_CMD_PAYLOAD>		mCmds;
		private List<APIBoard>					mBoards = new List<APIBoard>();
		private Thread							mReadThread;
		private volatile bool					mStop = false;

		/// <summary>
		/// API Constructor, also creates ReadThread for communication with PolyVision
		/// </summary>
		/// <param name="port">Port where PVAPI is listening for connections</param>
		/// <exception cref="APIException">if there was an error connecting to pvserver</exception>
		public API(int port)
		{
			mPort = port;
			mCmds = new Queue<PVAPI_CMD_PAYLOAD>();

			try
			{
				// Connects only to the local machine on the given port.
				mClient = new TcpClient("127.0.0.1", mPort);
				mStream = mClient.GetStream();
				mReadThread = new Thread(new ThreadStart(this.run));
				mReadThread.IsBackground = true;
			}
			catch(Exception)
			{
				throw new APIException("There was an error opening the port, please verify port number and that the pen is connected correctly");
			}
		}

		~API()
		{
			// The finalizer stops the worker thread, so an abandoned instance does not leave the
			// loop running.
			stopThread();
		}

		/// <summary>
		/// This method will attempt to get the PVAPI version from the server
		/// </summary>
		public void getVersion()
		{
			// Every request first makes sure the worker thread runs. If it cannot be started, the
			// request is dropped.
			if(startThread())
			{
				PVAPI_CMD cmd = new PVAPI_CMD();
				cmd.cmd = API_GET_VERSION;
				cmd.datalen = 0;

				PVAPI_CMD_PAYLOAD pd = new PVAPI_CMD_PAYLOAD();
				pd.pvapi_cmd = cmd;
				pd.buffer = null;

				lock(mCmds)
				{
					mCmds.Enqueue(pd);
				}
			}
		}

		/// <summary>
		/// This method will attempt to get the remote board list
		/// </summary>
		public void getBoardList()
		{
			if(startThread())
			{
				PVAPI_CMD cmd = new PVAPI_CMD();
				cmd.cmd = API_GET_BOARD_LIST;
				cmd.datalen = 0;

				PVAPI_CMD_PAYLOAD pd = new PVAPI_CMD_PAYLOAD();
				pd.pvapi_cmd = cmd;
				pd.buffer = null;

				lock(mCmds)
				{
					mCmds.Enqueue(pd);
				}
			}
		}

		/// <summary>
		/// This will return the local list of boards.
		/// </summary>
		/// <returns>a List of type APIBoard</returns>
		public List<APIBoard> getBoards()
		{
			// This is the same list the worker thread adds to, not a copy.
			return mBoards;
		}

		/// <summary>
		/// This method will attempt to open the specified board.
		/// </summary>
		/// <param name="board">APIBoard from the list returned from getBoards()</param>
		/// <param name="share">indicates whether this API instance will span many PolyVision instances</param>
		/// <seealso cref="getBoards"/>
		public void openBoard(APIBoard board, bool share)
		{
			// A null board queues nothing and raises no event.
			if(startThread() && board != null)
			{
				PVAPI_CMD cmd = new PVAPI_CMD();
				cmd.cmd = API_OPEN_BOARD;

				PVAPI_OPEN_BOARD b = new PVAPI_OPEN_BOARD();
				b.handle = board.handle;
				b.share = share;
				cmd.datalen = Marshal.SizeOf(b);

				PVAPI_CMD_PAYLOAD pd = new PVAPI_CMD_PAYLOAD();
				pd.pvapi_cmd = cmd;
				pd.buffer = rawSerialise(b);

				lock(mCmds)
				{
					mCmds.Enqueue(pd);
				}
			}
		}

		/// <summary>
		/// This method will attempt to close the specified board.
		/// </summary>
		/// <param name="board">APIBoard from the list returned from getBoards()</param>
		/// <seealso cref="getBoards"/>
		public void closeBoard(APIBoard board)
		{
			if(startThread() && board != null)
			{
				PVAPI_CMD cmd = new PVAPI_CMD();
				cmd.cmd = API_CLOSE_BOARD;

				PVAPI_OPEN_BOARD b = new PVAPI_OPEN_BOARD();
				b.handle = board.handle;
				// Closing reuses the open-board layout with share set to false, so the payload is
				// the same 8 bytes.
				b.share = false;
				cmd.datalen = Marshal.SizeOf(b);

				PVAPI_CMD_PAYLOAD pd = new PVAPI_CMD_PAYLOAD();
				pd.pvapi_cmd = cmd;
				pd.buffer = rawSerialise(b);

				lock(mCmds)
				{
					mCmds.Enqueue(pd);
				}
			}
		}

		/// <summary>
		/// This method will attempt to request point information from a specified board
		/// </summary>
		/// <param name="board">board to request point information from</param>
		public void receivePointData(APIBoard board)
		{
			if(startThread() && board != null)
			{
				PVAPI_CMD cmd = new PVAPI_CMD();
				cmd.cmd = API_HOOK_INK_MSGS;
				// Marshal.SizeOf of an int is 4, so the payload is the 4-byte handle alone.
				cmd.datalen = Marshal.SizeOf(board.handle);

				PVAPI_CMD_PAYLOAD pd = new PVAPI_CMD_PAYLOAD();
				pd.pvapi_cmd = cmd;
				pd.buffer = rawSerialise(board.handle);
				
				lock(mCmds)
				{
					mCmds.Enqueue(pd);
				}
			}
		}

		/// <summary>
		/// This method will attempt to stop recieving point information from the specified board
		/// </summary>
		/// <param name="board">board to stop requesting point data from</param>
		public void stopProcessingMessages(APIBoard board)
		{
			if(startThread() && board != null)
			{
				PVAPI_CMD cmd = new PVAPI_CMD();
				cmd.cmd = API_STOP_RECODING_INK;
				cmd.datalen = Marshal.SizeOf(board.handle);

				PVAPI_CMD_PAYLOAD pd = new PVAPI_CMD_PAYLOAD();
				pd.pvapi_cmd = cmd;
				pd.buffer = rawSerialise(board.handle);

				lock(mCmds)
				{
					mCmds.Enqueue(pd);
				}
			}
		}

		/// <summary>
		/// This method will serialise a struct that is not marshalled
		/// </summary>
		/// <param name="obj">struct to serialise</param>
		/// <returns>serialsed struct</returns>
		private static byte[] rawSerialise(object obj)
		{
			if(obj == null)
			{
				return null;
			}

			// A boxed primitive works here too. A boxed Int32 gives 4 bytes, which is how board
			// handles are sent.
			int size = Marshal.SizeOf(obj);
			byte[] rrtn = new byte[size];
			// Pinning stops the GC from moving the array while StructureToPtr writes into it. The
			// handle is freed once the bytes are filled.
			GCHandle dGch = GCHandle.Alloc(rrtn, GCHandleType.Pinned);
			IntPtr ptr = dGch.AddrOfPinnedObject();
			Marshal.StructureToPtr(obj, ptr, false);
			dGch.Free();

			return rrtn;
		}

		/// <summary>
		///  This method will deserialise a byte[] created with the rawSerialise method
		/// </summary>
		/// <param name="raw">byte[] to deserialise</param>
		/// <param name="anytype">type of object to create</param>
		/// <returns>deserialised object</returns>
		private static object rawDeserialise(byte[] raw, Type anytype)
		{
			int rawsize = Marshal.SizeOf(anytype);

			// Returns null when the buffer is shorter than the target type instead of reading past
			// its end.
			if(rawsize > raw.Length)
			{
				return null;
			}

			GCHandle dGch = GCHandle.Alloc(raw, GCHandleType.Pinned);
			IntPtr ptr = dGch.AddrOfPinnedObject();
			object rrtn = Marshal.PtrToStructure(ptr, anytype);
			dGch.Free();
			return rrtn;

		}

		/// <summary>
		/// Reads from the stream until count bytes are in buffer or the stream ends.
		/// </summary>
		private int readFully(byte[] buffer, int count)
		{
			int total = 0;
			while(total < count)
			{
				int n = mStream.Read(buffer, total, count - total);
				if(n <= 0)
				{
					break;
				}
				total += n;
			}
			return total;
		}

		/// <summary>
		/// This methods is executed in a separate thread in order to send and receive
		/// communications with the pvserver without interupting the controling application.
		/// </summary>
		protected void run()
		{
			mStop = false;
			// Holds the command a RESPONSE answers, so it can be reported against it and the board
			// list reply can be recognised.
			int cmd = API_NO_COMMAND;
			// The commands sent and not yet answered, oldest first: the server answers them in
			// order, each with a RESPONSE except a version request, which VERSION answers.
			Queue<int> sentCmds = new Queue<int>();
			while(!mStop)
			{
				PVAPI_CMD_PAYLOAD payload;

				//send commands to the server
				lock(mCmds)
				{
					if(mCmds.Count > 0)
					{
						payload = mCmds.Dequeue();

						//send the command to the server
						byte[] b = rawSerialise(payload.pvapi_cmd);
						try
						{
							mStream.Write(b, 0, b.Length);

							if(payload.buffer != null)//should be there for most commands
							{
								mStream.Write(payload.buffer, 0, payload.buffer.Length);
							}
							if(payload.pvapi_cmd.cmd != API_GET_VERSION)
							{
								sentCmds.Enqueue(payload.pvapi_cmd.cmd);
							}
						}
						catch(Exception)
						{
							//Do nothing
						}
					}
				}

				//check for client data
				byte[] responseBuffer = new byte[Marshal.SizeOf(typeof(PVAPI_RESPVAL))];

				int bytesRead = 0;
				// Reading only when data is waiting keeps Read from blocking. The loop can then
				// keep sending queued commands and keep checking mStop.
				if(mStream.DataAvailable)
				{
					bytesRead = readFully(responseBuffer, responseBuffer.Length);
				}

				if(bytesRead == responseBuffer.Length)
				{
					//note: our copy is in little endian
					PVAPI_RESPVAL val = (PVAPI_RESPVAL)rawDeserialise(responseBuffer, typeof(PVAPI_RESPVAL));

					switch(val.ResponseType)
					{
						case ResponseEventType.VERSION:
							//return whatever the value is to the user of the api
							if(responseEvent != null)
							{
								responseEvent(this, new ResponseEventArgs(ResponseEventType.VERSION, ErrorCode.OK, val.ResponseValue));
							}
							break;
						case ResponseEventType.INKEVENT:
							//there is point data, read it off the stream and tell the user
							if(val.DataLength > 0)
							{
								byte[] inkBuffer = new byte[val.DataLength];
								bytesRead = readFully(inkBuffer, inkBuffer.Length);

								if(bytesRead > 0)
								{
									PVIAPI_INKDATA tpi = (PVIAPI_INKDATA)rawDeserialise(inkBuffer, typeof(PVIAPI_INKDATA));
									if(pointEvent != null)
									{
										APIPoint p = new APIPoint(tpi);
										pointEvent(this, new PointEventArgs(p));
									}
								}//endof bytesRead > 0
							}//endof val.datalength > 0
							break;
						case ResponseEventType.RESPONSE:
							//a response from a command
							cmd = sentCmds.Count > 0 ? sentCmds.Dequeue() : API_NO_COMMAND;
							//note: this code is processing everything except API_HOOK_INK_MSGS

							//test if the response val is a valid ErrorCode
							if(val.ResponseValue == 0)// ErrorCode.OK
							{
								if(val.DataLength > 0)
								{
									#region fill in data from command
									//there is command data on the stream
									byte[] cmdBuffer = new byte[val.DataLength];
									bytesRead = readFully(cmdBuffer, cmdBuffer.Length);

									if(bytesRead > 0)
									{
										switch(cmd)
										{
											case API_GET_BOARD_LIST:
												//loop through the stream, 
												int structsize = Marshal.SizeOf(typeof(PVAPI_BOARDLISTITEM));
												// Integer division drops any bytes left after the
												// last whole item. For example, 45 bytes with
												// 14-byte items gives 3 boards and ignores 3 bytes.
												int structcount = cmdBuffer.Length / structsize;
												for(int i = 0; i < structcount; i++)
												{
													byte[] pos = new byte[structsize];
													Array.Copy(cmdBuffer, i * structsize, pos, 0, structsize);
													PVAPI_BOARDLISTITEM bl = (PVAPI_BOARDLISTITEM)rawDeserialise(pos, typeof(PVAPI_BOARDLISTITEM));

													APIBoard ab = new APIBoard();
													ab.handle = bl.handle;
													ab.height = bl.brdhieght;
													ab.width = bl.brdwidth;
													ab.type = (BoardType)bl.brdtype;
													// Each board list reply appends to mBoards without
													// clearing it. Repeated requests therefore add the
													// same boards again.
													mBoards.Add(ab);

												}
												break;
											default:
												break;
										}
									}
									#endregion
								}
							}

							//release a response value
							if(responseEvent != null)
							{
								responseEvent(this, new ResponseEventArgs(ResponseEventType.RESPONSE, (ErrorCode)val.ResponseValue, cmd));
							}

							// Cleared so that a later response is not credited to a command that
							// has already been answered.
							cmd = API_NO_COMMAND;
							break;
					}
				}

				//Give the CPU a break
				if(!mStream.DataAvailable)
				{
					// The loop sleeps only when nothing is waiting, so a backlog of messages is
					// drained without delay.
					Thread.Sleep(1);
				}
			}
		}

		/// <summary>
		/// This will start our PVAPI worker thread if needed
		/// </summary>
		/// <returns>true if the thread is running, false otherwise</returns>
		private bool startThread()
		{
			bool rrtn = false;

			// The thread is created once in the constructor. A Thread can be started only once, so
			// after it has ended Start throws, the error is swallowed and false is returned.
			if(mReadThread != null)
			{
                if (!mReadThread.IsAlive)
				{
					try
					{
						mReadThread.Start();
						rrtn = true;
					}
					catch(Exception)
					{
					}
				}
				else
				{
					rrtn = true;
				}
			}

			return rrtn;
		}

		/// <summary>
		/// This method will stop the worker thread if it's running.
		/// </summary>
		/// <returns></returns>
		public bool stopThread()
		{
			bool rrtn = false;

			try
			{
				// Once a stop has been requested, later calls return true at once without joining
				// again.
				if (mStop)
				{
					return mStop;
				}
				
				if (mReadThread != null)
				{
					// The flag is set before Join so the worker loop can see it and exit, letting
					// Join return.
					mStop = true;
					mReadThread.Join();
					mClient.Close();
				}
			}
			catch(Exception)
			{
			}

			return rrtn;
		}
	}
}
