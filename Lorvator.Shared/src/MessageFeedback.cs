/*
 * Converts a feedback message, made of a question number and a one-byte feedback value, to and
 * from bytes. Serialize appends both fields after the bytes from the base class, and DeSerialize
 * reads the length, type and device ID header before the same two fields.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Lorvator.Shared
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class MessageFeedback : IMessage
    {
        public short QuestionNumber;
        
        /// <summary>see Feedback enumeration.</summary>
        public Feedback Feedback;

        public MessageFeedback()
        {
            this.Type = MessageType.Feedback;
        }

        public override byte[] Serialize()
        {
            // Twelve matches the layout DeSerialize reads: 4 length + 1 type + 4 device ID + 2
            // question number + 1 feedback.
            this.Length = 12;
            byte[] b = base.Serialize();
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this.QuestionNumber);
            // The feedback value takes a single byte on the wire.
            bw.Write((byte)this.Feedback);
            bw.Close();
            byte[] rb = IMessage.Combine(b, ms.ToArray());
            ms.Close();
            return rb;
        }

        public static MessageFeedback DeSerialize(byte[] buffer)
        {
            MessageFeedback md = new MessageFeedback();
            try
            {
                MemoryStream ms = new MemoryStream(buffer);
                BinaryReader br = new BinaryReader(ms);
                md.Length = br.ReadInt32();
                md.Type = (MessageType)br.ReadByte();
                md.DeviceID = br.ReadInt32();
                md.QuestionNumber = br.ReadInt16();
                md.Feedback = (Feedback)br.ReadByte();
                br.Close();
                ms.Close();
            }
            catch (Exception)
            {
                // A buffer shorter than 12 bytes makes a read throw, so the caller gets null
                // instead of a half-filled message.
                return null;
            }
            return md;
        }

    }
}
