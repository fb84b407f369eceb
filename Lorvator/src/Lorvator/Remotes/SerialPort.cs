using System;
using System.Threading;

namespace Lorvator.Remotes
{
	/// <summary>
	/// The COM port a serial base is on. DataReceived is raised with this port as sender while
	/// bytes are waiting; with an internal thread the port polls for them itself, otherwise it
	/// relays the system port's event.
	/// </summary>
	internal class SerialPort
	{
		private System.IO.Ports.SerialPort port;
		private Thread monitor;

		public event EventHandler DataReceived;

		public SerialPort(string portName)
		{
			port = new System.IO.Ports.SerialPort(portName);
		}

		public string PortName { get { return port.PortName; } }
		public bool IsOpen { get { return port.IsOpen; } }
		public int BytesToRead { get { return port.BytesToRead; } }

		public void Open(bool internalThread)
		{
			port.Open();
			if (internalThread)
			{
				monitor = new Thread(Monitor);
				monitor.IsBackground = true;
				monitor.Start();
			}
			else
				port.DataReceived += delegate { OnDataReceived(); };
		}

		private void Monitor()
		{
			while (port.IsOpen)
			{
				if (port.BytesToRead > 0)
					OnDataReceived();
				else
					Thread.Sleep(10);
			}
		}

		private void OnDataReceived()
		{
			if (DataReceived != null)
				DataReceived(this, EventArgs.Empty);
		}

		public void Close() { port.Close(); }
		public void DiscardInBuffer() { port.DiscardInBuffer(); }
		public void DiscardOutBuffer() { port.DiscardOutBuffer(); }
		public void Write(byte[] buffer, int offset, int count) { port.Write(buffer, offset, count); }
		public void Write(byte[] buffer) { port.Write(buffer, 0, buffer.Length); }
		public int ReadByte() { return port.ReadByte(); }
		public string ReadExisting() { return port.ReadExisting(); }

		public byte[] Read(int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
				read += port.Read(buffer, read, count - read);
			return buffer;
		}
	}
}
