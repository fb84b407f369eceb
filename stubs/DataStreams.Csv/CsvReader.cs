// Stands in for DataStreams.Csv.CsvReader (the DataStreams CSV library, not served by any
// registry): the members ReadCsv calls. Reads comma-separated text; a field in double quotes
// may hold commas, line breaks and doubled quotes ("").
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataStreams.Csv
{
    public class CsvReader : IDisposable
    {
        TextReader reader;
        string[] headers;
        string[] values;

        public CsvReader(string path)
        {
            reader = new StreamReader(path, Encoding.UTF8, true);
        }

        public string[] Headers
        {
            get { return headers; }
        }

        public bool ReadHeaders()
        {
            headers = ReadFields();
            return headers != null;
        }

        public bool ReadRecord()
        {
            values = ReadFields();
            return values != null;
        }

        /// <summary>
        /// The current record's value in the named column; a column the headers lack throws.
        /// </summary>
        public string this[string column]
        {
            get
            {
                int index = headers == null ? -1 : Array.IndexOf(headers, column);
                if (index < 0)
                {
                    throw new ArgumentException("No column named " + column, "column");
                }
                return index < values.Length ? values[index] : "";
            }
        }

        public void Close()
        {
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        string[] ReadFields()
        {
            if (reader == null || reader.Peek() < 0)
            {
                return null;
            }
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            int c;
            while ((c = reader.Read()) >= 0)
            {
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append((char)c);
                    }
                    else if (reader.Peek() == '"')
                    {
                        field.Append((char)reader.Read());
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && reader.Peek() == '\n')
                    {
                        reader.Read();
                    }
                    break;
                }
                else
                {
                    field.Append((char)c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }
    }
}
