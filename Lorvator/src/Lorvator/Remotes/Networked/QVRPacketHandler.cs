using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Lorvator.Shared;

namespace Lorvator.Remotes.Networked
{
    /// <summary>
    /// Handles partial packets and dispatches events whenever full messages are received
    /// </summary>
    /// <remarks>
    /// There are only two guarantees with respect to the transport layer.  First,
    /// all data sent from host to client or vice versa will be received on the 
    /// other side in the same order it was sent.  Secondly, some amount of data
    /// will be send in each packet.  No guarantees are made regarding how much
    /// data will actually be in each packet.  With that in mind, this class is
    /// responsible for taking partial packets and assembling complete messages.
    /// This class will leave the managment of the socket to the application using
    /// it.
    /// </remarks>
    internal class QVRPacketHandler
    {
        private Queue<IMessage> messages; // messages that have been received
        private byte[] messageBuffer; // buffer where all messages are temporarily stored
        private int dataLength; // length of data in the buffer
        private int requiredLength; // length needed for the next complete message

        /// <summary>
        /// Constructor
        /// </summary>
        public QVRPacketHandler()
        {
            messages = new Queue<IMessage>();
            dataLength = 0;
            messageBuffer = null;
        }

        /// <summary>
        /// Completed messages
        /// </summary>
        public Queue<IMessage> Messages
        {
            get
            {
                return messages;
            }
        }

        /// <summary>
        /// Add in data and create messages as needed
        /// </summary>
        /// <param name="packet">Data from the most recent packet</param>
        public void Add(byte[] packet, int Length)
        {
            if (messageBuffer == null)
            {
                int i = 0;
                for (; i < Length; ++i)
                {
                    // ignore padding
                    if (packet[i] != 0)
                        break;
                }
                int arrayLength = Length - i;
                messageBuffer = new byte[arrayLength];
                dataLength = arrayLength;
                System.Buffer.BlockCopy(packet, i, messageBuffer, 0, arrayLength);
                requiredLength = 0;
                if (arrayLength >= 4)
                {
                    requiredLength |= (int)messageBuffer[0];
                    requiredLength |= (int)messageBuffer[1] << 8;
                    requiredLength |= (int)messageBuffer[2] << 16;
                    requiredLength |= (int)messageBuffer[3] << 24;
                }
                else
                {
                    requiredLength = -1;
                    return;
                }
            }
            else
            {
                messageBuffer = Combine(messageBuffer, packet, Length);
                dataLength += Length;
            }

            ProcessMessageBuffer();
        }

        /// <summary>
        /// Determines if any messages should be created from the current messageBuffer
        /// </summary>
        private void ProcessMessageBuffer()
        {
            if (requiredLength == -1 && dataLength >= 4)
            {
                requiredLength = 0;
                requiredLength |= (int)messageBuffer[0];
                requiredLength |= (int)messageBuffer[1] << 8;
                requiredLength |= (int)messageBuffer[2] << 16;
                requiredLength |= (int)messageBuffer[3] << 24;
            }

            if (dataLength >= requiredLength && requiredLength > 0)
            {
                CreateMessage();
                // determine if there is any data remaining
                int remaining = dataLength - requiredLength;
                if (remaining > 0)
                {
                    byte[] newBuffer = new byte[remaining];
                    System.Buffer.BlockCopy(messageBuffer, dataLength - remaining, newBuffer, 0, remaining);
                    requiredLength = -1;
                    dataLength = remaining;
                    messageBuffer = newBuffer;
                    // there is enough data to generate another message
                    ProcessMessageBuffer();
                }
                else
                {
                    messageBuffer = null;
                }
            }
        }

        /// <summary>
        /// Creates the message and dispatches the event
        /// </summary>
        private void CreateMessage()
        {
            if (Monitor.TryEnter(messages, 100))
            {
                try
                {
                    if (messageBuffer != null && messageBuffer.Length > 0)
                    {
                        IMessage message = QVRMessageFactory.CreateMessage(messageBuffer);
                        messages.Enqueue(message);
                    }
                }
                finally
                {
                    Monitor.Exit(messages);
                }
            }
        }

        /// <summary>
        /// Combines two packets into one
        /// </summary>
        protected byte[] Combine(byte[] bufferA, byte[] bufferB, int bufferBLength)
        {
            byte[] combined = new byte[bufferA.Length + bufferBLength];
            System.Buffer.BlockCopy(bufferA, 0, combined, 0, bufferA.Length);
            System.Buffer.BlockCopy(bufferB, 0, combined, bufferA.Length, bufferBLength);
            return combined;
        }
    }
}
