/*
 * Joins a UDP multicast group on a fixed port and turns received datagrams into whole messages
 * through a packet handler, raising DataEvent once per message. Listen must run before
 * ListenForData or Stop, because both use the socket that Listen creates. Each completed receive
 * posts the next one, so reception continues until the socket is closed. SendData opens a new
 * socket for each send to the same group and port.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Lorvator.Shared;

namespace Lorvator.Remotes.Networked
{
	public class QVRStreamSession
	{
		private const int multicastPort = 19778;
		private int responsePort = 0;

		public event DataEventHandler DataEvent;

		public Socket responseSocket;
        
        private IPAddress multicastGroup = IPAddress.Parse("239.255.255.78");
		private QVRDataPacketHandler packetHandler;
		/// <summary>
		/// Every receive writes into this single 65535-byte buffer, so its bytes are handed to the
		/// packet handler before the next receive is posted.
		/// </summary>
		public byte[] buffer;

		public QVRStreamSession() {
			packetHandler = new QVRDataPacketHandler();
            buffer = new byte[65535];
		}
		

        public void Listen()
        {
            responseSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            EndPoint ep = new IPEndPoint(IPAddress.Any, multicastPort);
            responseSocket.Bind(ep);
            // The socket is bound to any local address on the group's port before joining, so
            // datagrams sent to the group arrive here.
            responseSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(multicastGroup));

            ListenForData();
            System.Threading.Thread.Sleep(100); // Just to make sure that the Host is listenning.            
        }

		public void Stop() {
			responseSocket.Shutdown(SocketShutdown.Both);
            responseSocket.Close();
		}

        public void ListenForData() 
        {
            EndPoint ep = new IPEndPoint(new IPAddress(0), 0);
            responseSocket.BeginReceiveFrom(buffer, 0, buffer.Length, SocketFlags.None, ref ep, OnReceiveRequest, this);				
        }

		public void OnReceiveRequest(IAsyncResult result) {
			QVRStreamSession state = (QVRStreamSession) result.AsyncState;

			EndPoint ep = new IPEndPoint(new IPAddress(0), 0);
            int bytesRead = 0;
            // After Stop closes the socket, the pending receive ends in one of these exceptions,
            // and returning here stops the loop without posting another receive.
            try {
                bytesRead = state.responseSocket.EndReceiveFrom(result, ref ep);
            } catch (ObjectDisposedException) {
                return;
            } catch (SocketException) {
                return;
            }
			
			state.packetHandler.Add(state.buffer,bytesRead);
			// The queue length is read once, so every message queued at this point is dequeued and
			// raised in order.
			int NumQMessages = state.packetHandler.Messages.Count;
			if (NumQMessages > 0) {
				for (int i=0; i<NumQMessages;i++ ) {
					byte[] e = state.packetHandler.Messages.Dequeue();
					OnDataEvent(state,e);
				}
            }
            
			// The next receive is posted only after the events above return, so a slow DataEvent
			// handler delays reception.
			state.ListenForData();
		}
		
		protected void OnDataEvent(object sender, byte[] e) {
			QVRStreamSession o = sender as QVRStreamSession;
			if (o != null) {
				if (o.DataEvent != null) {
					o.DataEvent(sender, e);
				}
			}
		}

        public void SendData(byte[] data)
        {
            // A short-lived socket is created per call and closed right after the send.
            Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            EndPoint receiver = new IPEndPoint(multicastGroup, multicastPort); // Multicast to 239.255.255.78:19778

            client.SendTo(data, data.Length, SocketFlags.None, receiver);
            client.Close();

            System.Threading.Thread.Sleep(100); // Need a little delay here           
        }
    }
}
