/*
 * Holds on/off flags for six directional-pad buttons and serializes them as a DPadSetup event.
 * ToString writes one Dpad element per button in a fixed order (up, down, left, right, enter,
 * send), each with Name, Value and Char attributes, wrapped in the lorvator/flashplayer version
 * 2.0 envelope. The properties are plain setters, so callers set the flags first and then call
 * ToString; the class itself sends nothing.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;

namespace Lorvator.Flash.ExternalInterface
{
	/// <summary>
	/// Summary description for Flash_DPAD_Setup.
	/// </summary>
	public class Flash_DPAD_Setup
	{
		private bool		_up = false;
		private bool		_down = false;
		private bool		_left = false;
		private bool		_right = false;
		private bool		_enter = false;
		/// <summary>
		/// Only the enter button carries a character; ToString writes this value in the enter Char
		/// attribute and an empty Char for every other button.
		/// </summary>
		private string		_enterChar = "";
		private bool		_send = false;

		#region Interface to Flash (for sending)
		public bool Up
		{
			get 
			{
				return _up;
			}
			set
			{
				_up = value;
			}
		}

		public bool Down
		{
			get 
			{
				return _down;
			}
			set
			{
				_down = value;
			}
		}
		public bool Left
		{
			get 
			{
				return _left;
			}
			set
			{
				_left = value;
			}
		}

		public bool Right
		{
			get 
			{
				return _right;
			}
			set
			{
				_right = value;
			}
		}

		public bool Enter
		{
			get 
			{
				return _enter;
			}
			set
			{
				_enter = value;
			}
		}

		public string EnterChar
		{
			get 
			{
				return _enterChar;
			}
			set
			{
				_enterChar = value;
			}
		}
		public bool Send
		{
			get 
			{
				return _send;
			}
			set
			{
				_send = value;
			}
		}
		#endregion

		///<summary>
		///<lorvator>
		///	<flashplayer version="2.0">
		///		<event name="DPadSetup">
		///		 	<Dpads>
		///				<Dpad Name="dpad_up" Value="False" Char="" />
		///				<Dpad Name="dpad_down" Value="False" Char="" />
		///				<Dpad Name="dpad_left" Value="False" Char="" />
		///				<Dpad Name="dpad_right" Value="False" Char="" />
		///				<Dpad Name="dpad_enter" Value="False" Char="" />
		///				<Dpad Name="dpad_send" Value="False" Char="" />
		///			</Dpads>
		///		</event>
		///	</flashplayer>
		///</lorvator>
		///</summary>
		public override string ToString()
		{
			StringBuilder stringBuilder	= new StringBuilder();
			XmlTextWriter xmlTextWriter	= new XmlTextWriter(new StringWriter(stringBuilder));

			xmlTextWriter.WriteStartElement("lorvator");
			xmlTextWriter.WriteStartElement("flashplayer");
			xmlTextWriter.WriteAttributeString("version", "2.0");

			xmlTextWriter.WriteStartElement("event");
			xmlTextWriter.WriteAttributeString("name", "DPadSetup");

			// Dpads groups the six button elements and is closed by its own end call after the
			// send button, before the three envelope closes.
			xmlTextWriter.WriteStartElement("Dpads");
			
			//UP
			xmlTextWriter.WriteStartElement("Dpad");
			xmlTextWriter.WriteAttributeString("Name", "dpad_up");
			// bool.ToString gives "True" or "False" with a capital first letter, so the receiver
			// sees Value="True" rather than "true".
			xmlTextWriter.WriteAttributeString("Value", _up.ToString());
			xmlTextWriter.WriteAttributeString("Char", "");
			xmlTextWriter.WriteEndElement();

			//DOWN
			xmlTextWriter.WriteStartElement("Dpad");
			xmlTextWriter.WriteAttributeString("Name", "dpad_down");
			xmlTextWriter.WriteAttributeString("Value", _down.ToString());
			xmlTextWriter.WriteAttributeString("Char", "");
			xmlTextWriter.WriteEndElement();

			//LEFT
			xmlTextWriter.WriteStartElement("Dpad");
			xmlTextWriter.WriteAttributeString("Name", "dpad_left");
			xmlTextWriter.WriteAttributeString("Value", _left.ToString());
			xmlTextWriter.WriteAttributeString("Char", "");
			xmlTextWriter.WriteEndElement();

			//RIGHT
			xmlTextWriter.WriteStartElement("Dpad");
			xmlTextWriter.WriteAttributeString("Name", "dpad_right");
			xmlTextWriter.WriteAttributeString("Value", _right.ToString());
			xmlTextWriter.WriteAttributeString("Char", "");
			xmlTextWriter.WriteEndElement();

			//ENTER
			xmlTextWriter.WriteStartElement("Dpad");
			xmlTextWriter.WriteAttributeString("Name", "dpad_enter");
			xmlTextWriter.WriteAttributeString("Value", _enter.ToString());
			// Enter is the one button whose Char comes from a field; setting EnterChar to "A"
			// gives Char="A" whether or not Enter is True.
			xmlTextWriter.WriteAttributeString("Char", _enterChar);
			xmlTextWriter.WriteEndElement();

			//SEND
			xmlTextWriter.WriteStartElement("Dpad");
			xmlTextWriter.WriteAttributeString("Name", "dpad_send");
			xmlTextWriter.WriteAttributeString("Value", _send.ToString());
			xmlTextWriter.WriteAttributeString("Char", "");
			xmlTextWriter.WriteEndElement();
			
			//CLOSE
			xmlTextWriter.WriteEndElement();
    
			// Closes event, flashplayer and lorvator in that order. The Dpads element was closed
			// on the line above.
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			
			// Flush moves the written text into stringBuilder; no XML declaration is emitted
			// because WriteStartDocument is never called.
			xmlTextWriter.Flush();
			xmlTextWriter.Close();

			return(stringBuilder.ToString());
		}
	}
}
