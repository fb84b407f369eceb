using System;
using System.IO;

namespace Lorvator.Shared
{
    /// <summary>
    /// Header of every QVR message: 4-byte length, 1-byte type, 4-byte device ID. A message
    /// writes this header first and its own body after it.
    /// </summary>
    public abstract class IMessage
    {
        public int Length;
        public MessageType Type;
        public int DeviceID;

        public virtual byte[] Serialize()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this.Length);
            bw.Write((byte)this.Type);
            bw.Write(this.DeviceID);
            bw.Close();
            return ms.ToArray();
        }

        public static byte[] Combine(byte[] first, byte[] second)
        {
            byte[] combined = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, combined, 0, first.Length);
            Buffer.BlockCopy(second, 0, combined, first.Length, second.Length);
            return combined;
        }
    }

    public enum MessageType : byte
    {
        Question = 1,
        Feedback = 2
    }
}
