using System;
using System.Collections.Generic;
using System.Threading;

namespace Lorvator.Remotes.Networked {
    internal class QVRDataPacketHandler {

        private Queue<byte[]> messages;
        byte[] messageBuffer;
        Int32 dataLength;
        Int32 requiredLength;

        public QVRDataPacketHandler() {
            messages = new Queue<byte[]>();
            dataLength = 0;
            messageBuffer = null;
            requiredLength = -1;
        }

        public Queue<byte[]> Messages {
            get { return messages; }
        }

        public void Add(Byte[] packet, Int32 Length) {
            if(messageBuffer == null) {
                Int32 index = 0;
                for(index = 0; index < Length; index++) {
                    if((index + 4 < Length)) {
                        if(packet[index] == 119 && packet[index + 1] == 119 && packet[index + 2] == 119 && packet[index + 3] == 119) {
                            index += 4;
                            break;
                        }
                    }
                }
                if(index == 0 || index == Length) {
                    return;
                }
                Int32 len = Length - index;
                messageBuffer = new Byte[len];
                dataLength = len;
                System.Buffer.BlockCopy(packet, index, messageBuffer, 0, len);

                requiredLength = 0;
                if(len >= 4) {
                    requiredLength |= (Int32)(messageBuffer[0]);
                    requiredLength |= (Int32)(messageBuffer[1] << 8);
                    requiredLength |= (Int32)(messageBuffer[2] << 16);
                    requiredLength |= (Int32)(messageBuffer[3] << 24);
                    requiredLength += 4;
                    if(requiredLength < 4) {
                        DiscardBuffer();
                        return;
                    }
                } else {
                    requiredLength = -1;
                    return;
                }
            } else {
                messageBuffer = Combine(messageBuffer, packet, Length);
                dataLength += Length;
            }
            ProcessMessageBuffer();
        }

        private void ProcessMessageBuffer() {
            if(requiredLength == -1 && dataLength >= 8) {
                requiredLength |= (Int32)(messageBuffer[4]);
                requiredLength |= (Int32)(messageBuffer[5] << 8);
                requiredLength |= (Int32)(messageBuffer[6] << 16);
                requiredLength |= (Int32)(messageBuffer[7] << 24);
                requiredLength += 4;
                if(requiredLength < 4) {
                    DiscardBuffer();
                    return;
                }
            }

            if(dataLength >= requiredLength && requiredLength > 0) {
                CreateMessage();
                Int32 rem = dataLength - requiredLength;
                if(rem > 0) {
                    Byte[] newBuffer = new Byte[rem];
                    System.Buffer.BlockCopy(messageBuffer, dataLength - rem, newBuffer, 0, rem);
                    requiredLength = -1;
                    dataLength = rem;
                    messageBuffer = newBuffer;
                    ProcessMessageBuffer();
                } else {
                    messageBuffer = null;
                }
            }
        }

        private void DiscardBuffer() {
            messageBuffer = null;
            dataLength = 0;
            requiredLength = -1;
        }

        private void CreateMessage() {
            bool lockTaken = false;
            try {
                lockTaken = Monitor.TryEnter(messages, 100);
                if(lockTaken && messageBuffer != null && messageBuffer.Length > 0 && requiredLength > -1) {
                    Byte[] msg = new Byte[requiredLength - 4];
                    System.Buffer.BlockCopy(messageBuffer, 4, msg, 0, requiredLength - 4);

                    messages.Enqueue(msg);
                }
            } finally {
                if(lockTaken) {
                    Monitor.Exit(messages);
                }
            }
        }

        protected Byte[] Combine(Byte[] bufferA, Byte[] bufferB, Int32 bufferBLength) {
            Byte[] retBuffer = new Byte[bufferA.Length + bufferBLength];
            System.Buffer.BlockCopy(bufferA, 0, retBuffer, 0, bufferA.Length);
            System.Buffer.BlockCopy(bufferB, 0, retBuffer, bufferA.Length, bufferBLength);
            return retBuffer;
        }
    }
}
