using System;
using System.IO;
using System.IO.Compression;

namespace FlashTools
{
    /// <summary>
    /// Reads the header of a Flash movie (.swf): the frame size in twips, 20 per pixel. Both the
    /// plain (FWS) and the zlib-compressed (CWS) form are read; anything else is refused.
    /// </summary>
    public class SWFFile
    {
        private Stream stream;

        public int FrameWidth { get; private set; }

        public int FrameHeight { get; private set; }

        /// <summary>
        /// The file stays open until Close. Throws InvalidDataException when the file is no .swf.
        /// </summary>
        public void ReadHeader(string path)
        {
            Close();
            stream = File.OpenRead(path);
            byte[] head = new byte[8];
            if (stream.Read(head, 0, 8) < 8 || head[1] != 'W' || head[2] != 'S' || (head[0] != 'F' && head[0] != 'C'))
            {
                Close();
                throw new InvalidDataException(path + " is not a SWF file");
            }
            if (head[0] == 'C')
            {
                // The rest of a CWS file is a zlib stream: a 2-byte header, then deflate data.
                stream.ReadByte();
                stream.ReadByte();
                stream = new DeflateStream(stream, CompressionMode.Decompress);
            }

            // The frame rectangle: 5 bits give the field width n, then Xmin, Xmax, Ymin, Ymax as
            // signed n-bit values.
            int bitPos = 0;
            int current = 0;
            Func<int, int> readBits = count =>
            {
                int value = 0;
                for (int i = 0; i < count; i++)
                {
                    if (bitPos % 8 == 0)
                    {
                        current = stream.ReadByte();
                        if (current < 0)
                        {
                            Close();
                            throw new InvalidDataException(path + " ends inside its SWF header");
                        }
                    }
                    value = (value << 1) | ((current >> (7 - bitPos % 8)) & 1);
                    bitPos++;
                }
                return value;
            };
            Func<int, int> readSigned = count =>
            {
                int value = readBits(count);
                return count > 0 && (value & (1 << (count - 1))) != 0 ? value - (1 << count) : value;
            };
            int bits = readBits(5);
            int xMin = readSigned(bits);
            int xMax = readSigned(bits);
            int yMin = readSigned(bits);
            int yMax = readSigned(bits);
            FrameWidth = xMax - xMin;
            FrameHeight = yMax - yMin;
        }

        public void Close()
        {
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
        }
    }
}
