using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Lorvator.Flash.ExternalInterface
{
	/// <summary>Serializes and deserializes methods.
	/// </summary>
	public class ExternalInterfaceSerializer
	{
		#region Members

		/// <summary>
		/// Set by DecodeInvoke from the name attribute of the invoke element, and null when that
		/// attribute is absent.
		/// </summary>
		public string functionName;
		/// <summary>
		/// Decoded arguments in document order. DecodeInvoke replaces this list on every call.
		/// </summary>
		public ArrayList arguments;

		#endregion

		#region Serializer functions

		/// <summary> Writes an array to the xml writer
		/// </summary>
		/// <param name="writer">xml writer</param>
		/// <param name="array">array object</param>
		private void WriteArray(XmlTextWriter writer, ArrayList array)
		{
			/* Write the array node */
			writer.WriteStartElement("array");

			/* Each element in array must have its id specified */
			int id = 0;
			// Ids are zero-based positions, so a list of "a" and 5 becomes property id="0" holding
			// a string and property id="1" holding a number.
			foreach(object o in array)
			{
				writer.WriteStartElement("property");
				writer.WriteAttributeString("id", id.ToString());
				WriteElement(writer, o);
				writer.WriteEndElement();
				id++;
			}
			writer.WriteEndElement();
		}

		/// <summary> Writes an object to the xml writer
		/// </summary>
		/// <param name="writer">xml writer</param>
		/// <param name="table">object object</param>
		private void WriteObject(XmlTextWriter writer, Hashtable table)
		{
			/* Write the object node */
			writer.WriteStartElement("object");

			/* Elements id are taken from the key */
			foreach(DictionaryEntry entry in table)
			{
				writer.WriteStartElement("property");
				// Keys are written with ToString, and Hashtable enumeration order is not defined,
				// so property order can differ between runs.
				writer.WriteAttributeString("id", entry.Key.ToString());
				WriteElement(writer, entry.Value);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary> Write a native type to the xml writer
		/// </summary>
		/// <param name="writer">xml writer</param>
		/// <param name="value">value of a random type plus string</param>
		private void WriteElement(XmlTextWriter writer, object value)
		{
			// Only null, string, bool, float, double, int, uint, ArrayList and Hashtable can be
			// encoded; any other type, such as long or decimal, throws.
			if(value == null)
			{
				writer.WriteStartElement("null");
				writer.WriteEndElement();
			} 
			else if(value is string)
			{
				writer.WriteStartElement("string");
				writer.WriteString(value.ToString());
				writer.WriteEndElement();
			} 
			else if(value is bool)
			{
				// Booleans are empty elements named true or false rather than text.
				writer.WriteStartElement((bool)value == true ? "true" : "false");
				writer.WriteEndElement();
			} 
			else if(value is float	||
					value is Double ||
					value is int	||
					value is uint)
			{
				// All number types share one element, and the reader always returns a Double, so
				// int 3 comes back as 3.0.
				writer.WriteStartElement("number");
				writer.WriteString(Convert.ToString(value, CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			} 
			else if(value is ArrayList)
			{
				WriteArray(writer, (ArrayList)value);
			} 
			else if(value is Hashtable)
			{
				WriteObject(writer, (Hashtable) value);
			} 
			else 
			{
				throw new Exception("Could not encode type of " + value);
			}
		}
		#endregion

		#region Public interface functions

		/// <summary> Encodes an 'invoke' command
		///	Macromedia format:
		///	<invoke name="functionname">
		///		<arguments>
		///			<string>foo</string>
		///		</arguments>
		///	</invoke>
		/// </summary>
		/// <param name="functionName">name of function to invoke</param>
		/// <param name="arguments">arguments to pass function</param>
		public string EncodeInvoke(string functionName, ArrayList arguments)
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter writer = new XmlTextWriter( new StringWriter(sb));

			writer.WriteStartElement("invoke");
			writer.WriteAttributeString("name", functionName); /* flash expects the attribute 'name' */
			// returntype xml asks for the answer in this same XML format, which DecodeResult
			// reads.
			writer.WriteAttributeString("returntype", "xml");

			writer.WriteStartElement("arguments");
			// arguments must not be null; an empty list gives an empty arguments element.
			foreach(object arg in arguments)
			{
				WriteElement(writer, arg);
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
			
			// The writer must be flushed before sb is read, or buffered output is missing.
			writer.Flush();
			writer.Close();

			return(sb.ToString());
		}

		public string EncodeInvoke(string functionName, string argument)
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter writer = new XmlTextWriter( new StringWriter(sb));

			writer.WriteStartElement("invoke");
			writer.WriteAttributeString("name", functionName); /* flash expects the attribute 'name' */
			writer.WriteAttributeString("returntype", "xml");

			writer.WriteStartElement("arguments");
			WriteElement(writer, argument);
			writer.WriteEndElement();

			writer.WriteEndElement();
			writer.Flush();
			writer.Close();

			return (sb.ToString());
		}

		/// <summary>Encode a result and give it to your serializer
		/// <summary>
		/// <param name="value">anything you like (this will break if int is not supported)<param>
		/// <example>
		/// <string>foo</string>
		/// <array>
		///		<property index="0">...</propert>
		///		..or...
		///		<property id="0">...</property>
		/// </array>
		/// <object>
		///		<property name="age">..</property>
		/// </object>
		/// <number>1</number>
		/// <null>
		/// <true>
		/// <false>
		/// <undefined>
		/// </example>
		public string EncodeResult(object value)
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter writer= new XmlTextWriter( new StringWriter(sb));

			WriteElement(writer, value);
			
			writer.Flush();
			writer.Close();

			return(sb.ToString());
		}

		/// <summary> Given an xml string, populate members 
		/// functionName and arguments
		/// </summary>
		/// <param name="xml">xml representation</param>
		public void DecodeInvoke(string xml)
		{
			XmlTextReader reader = new XmlTextReader(xml, XmlNodeType.Document, null);
			reader.XmlResolver = null;

			// Moves onto the invoke element so its name attribute can be read before
			// ReadStartElement steps past it.
			reader.Read();
			/* Set the function name and arguments member */
			functionName = reader.GetAttribute("name");
			arguments	 = new ArrayList();
			
			reader.ReadStartElement("invoke");
			if(reader.IsStartElement("arguments") && reader.IsEmptyElement)
			{
				reader.Read();
				reader.ReadEndElement();
				return;
			}
			reader.ReadStartElement("arguments");
			// Each ReadElement leaves the reader on the next sibling, so the loop ends at the
			// closing arguments tag.
			while(reader.NodeType != XmlNodeType.EndElement ||
				  reader.Name != "arguments")
			{
				arguments.Add(ReadElement(reader));
			}
			reader.ReadEndElement();
			reader.ReadEndElement();
		}

		/// <summary>Given an xml string, returns the decoded value
		/// </summary>
		/// <param name="xml">xml representation</param>
		public object DecodeResult(string xml)
		{
			XmlTextReader reader = new XmlTextReader(xml, XmlNodeType.Document, null);
			reader.XmlResolver = null;
			// The first node must be the value element itself; anything else here, such as an XML
			// declaration, makes ReadElement throw.
			reader.Read();
			return ReadElement(reader);
		}
		#endregion

		#region Read Xml Elements

		/// <summary>Iterates over an array element and populates
		/// an array object
		/// </summary>
		/// <param name="reader">xml reader</param>
		/// <returns>ArrayList</returns>
		private ArrayList ReadArray(XmlTextReader reader)
		{
			/* Array to retrieve */
			ArrayList array = new ArrayList();
			
			while(reader.NodeType != XmlNodeType.EndElement ||
				  reader.Name != "array") 
			{
				// id must be an integer or int.Parse throws. Items are still appended in document
				// order.
				int index = int.Parse(reader.GetAttribute("id"));
				reader.ReadStartElement("property");
				array.Add(ReadElement(reader));
				reader.ReadEndElement();
			}
			return array;
		}

		/// <summary>Iterates over an object element and populates
		/// an hash table
		/// </summary>
		/// <param name="reader">xml reader</param>
		/// <returns>Hashtable</returns>
		private Hashtable ReadObject(XmlTextReader reader)
		{
			Hashtable table = new Hashtable();

			while(reader.NodeType != XmlNodeType.EndElement ||
				  reader.Name != "object")
			{
				string id = reader.GetAttribute("id");
				reader.ReadStartElement("property");
				// A repeated id throws, because Hashtable.Add rejects duplicate keys.
				table.Add(id, ReadElement(reader));
				reader.ReadEndElement();
			}
			return table;
		}

		/// <summary>Reads an element in and converts it to its .NET 
		/// equivalent. Called from ReadObject and ReadArray
		/// </summary>
		/// <param name="reader">xml reader</param>
		/// <returns>object</returns>
		private object ReadElement(XmlTextReader reader)
		{
			if(reader.NodeType != XmlNodeType.Element)
			{
				throw new XmlException();
			}

			if(reader.Name == "true")
			{
				// true, false, null and undefined are read as empty elements, and undefined
				// decodes to null just as null does.
				reader.Read();
				return true;
			}
			else if(reader.Name == "false")
			{
				reader.Read();
				return false;
			}
			else if(reader.Name == "null" ||
					reader.Name == "undefined")
			{
				reader.Read();
				return null;
			}
			else if(reader.IsStartElement("number"))
			{
				reader.ReadStartElement("number");
				// The reader is now on the text node, so Value holds the digits. Read and
				// ReadEndElement then step past the text and the closing tag.
				Double number = double.Parse(reader.Value, CultureInfo.InvariantCulture);
				reader.Read();
				reader.ReadEndElement();
				return number;
			}
			else if(reader.IsStartElement("string"))
			{
				// Reads <string/>, <string></string> and <string>text</string> alike.
				return reader.ReadElementString("string");
			}
			else if(reader.IsStartElement("array"))
			{
				if(reader.IsEmptyElement)
				{
					reader.Read();
					return new ArrayList();
				}
				reader.ReadStartElement("array");
				// ReadArray stops on the closing array tag without consuming it, so it is consumed
				// here.
				ArrayList a = ReadArray(reader);
				reader.ReadEndElement();
				return a;
			}
			else if(reader.IsStartElement("object"))
			{
				if(reader.IsEmptyElement)
				{
					reader.Read();
					return new Hashtable();
				}
				reader.ReadStartElement("object");
				Hashtable t = ReadObject(reader);
				reader.ReadEndElement();
				return t;
			}
			else
			{
				throw new XmlException();
			}
		}
		#endregion
	}
}
