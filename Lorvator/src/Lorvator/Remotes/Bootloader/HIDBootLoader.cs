using System;
using System.IO;
using Lorvator.Remotes.Base;

namespace Lorvator.Remotes.Bootloader
{
     internal class S19File
    {
        private string _filename;
        private StreamReader _sr;
        private int _NumLines;
        private int _CurrentLine;

        internal int NumLines
        {
            get
            {
                return _NumLines;
            }
        }
        
        internal int CurrentLine
        {
            get
            {
                return _CurrentLine;
            }
        }

        internal S19File(string filename)
        {
            _filename = filename;
            _NumLines = 0;
            _CurrentLine = 0;
            // get length of file in lines
            SRecord rec;
            while (GetNextRecord(out rec) == GetRecordReturnCode.OK)
            {
                if ((rec != null) && (rec.Type == SRecord.SRecordType.S3) && (rec.Address >= 0) && (rec.Address <= 0x20000))
                {
                    _NumLines++;
                }
            }
            Close();
        }

        internal enum GetRecordReturnCode { OK = 0, PARSE_ERROR, END_OF_FILE };

        internal GetRecordReturnCode GetNextRecord(out SRecord rec)
        {
            rec = null;
            string line;
            if (_sr == null)
            {
                _sr = File.OpenText(_filename);
                line = _sr.ReadLine();
                if (!line.StartsWith("S0"))
                {
                    return GetRecordReturnCode.PARSE_ERROR;
                }
            }
            if (!_sr.EndOfStream)
            {
                line = _sr.ReadLine();
                if (line.StartsWith("S3"))
                {
                    // parse length
                    int length;
                    if (!Int32.TryParse(line.Substring(2, 2), System.Globalization.NumberStyles.HexNumber, null, out length))
                    {
                        return GetRecordReturnCode.PARSE_ERROR;
                    }
                    // parse address
                    int addr;
                    if (!Int32.TryParse(line.Substring(4, 8), System.Globalization.NumberStyles.HexNumber, null, out addr))
                    {
                        return GetRecordReturnCode.PARSE_ERROR;
                    }
                    // parse data, length - addressLength - checksum
                    byte[] data = new byte[length-5];
                    for (int i=0; i< length - 5; i++)
                    {
                        if (!Byte.TryParse(line.Substring(12 + 2*i, 2), System.Globalization.NumberStyles.HexNumber, null, out data[i]))
                        {
                            return GetRecordReturnCode.PARSE_ERROR;
                        }
                    }
                    // parse checksum
                    byte checksum;
                    if (!Byte.TryParse(line.Substring(line.Length - 2, 2), System.Globalization.NumberStyles.HexNumber, null, out checksum))
                    {
                        return GetRecordReturnCode.PARSE_ERROR;
                    }

                    if ((addr >= 0x4000) && (addr < 0x20000))
                    {
                        rec = new SRecord(SRecord.SRecordType.S3, (byte)length, addr, data, checksum);
                        _CurrentLine++;
                    }
                    return GetRecordReturnCode.OK;
                }
                else if (line.StartsWith("S7"))
                {
                    // we are done
                    return GetRecordReturnCode.OK;
                }
               else if (line.StartsWith("S5"))
                {
                    // lines counted
                    return GetRecordReturnCode.OK;
                }
                else // we do not support other record types
                {
                    return GetRecordReturnCode.PARSE_ERROR;
                }
            }
            else // end of file
            {
                return GetRecordReturnCode.END_OF_FILE;
            }
        }

        internal void Close()
        {
            if (_sr != null)
            {
                _sr.Close();
                _sr = null;
            }
            _CurrentLine = 0;
        }
    }

    public class SRecord
    {
        internal enum SRecordType { S3, S7 }; // S3: data+address, S7 end address

        private SRecordType _type;
        private byte _length;
        private int _addr;
        private byte[] _data;
        private byte _checksum;

         internal SRecordType Type { get { return _type; } }
        internal byte Length { get { return _length; } }
        internal int Address { get { return _addr; } }
        internal byte[] Data { get { return _data; } }
        internal byte Checksum { get { return _checksum; } }

        internal SRecord(SRecordType type, byte length, int addr, byte[] data, byte checksum)
        {
            _type = type;
            _length = length;
            _addr = addr;
            _data = data;
            _checksum = checksum;
        }
    }
}
